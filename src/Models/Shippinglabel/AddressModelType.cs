/*
 * Models a postal address for shipping labels, with change notification and per-field error
 * reporting that share one convention: an empty string marks a required field that is missing,
 * while null marks a field that is absent but allowed. ValidateInput enforces this by writing ""
 * into missing required fields and null into blank optional ones, and the indexer then reports
 * only the "" fields, plus a null Country. ValidateInput also stores the carrier and the mail
 * flag, which the indexer reads later, so carrier-specific errors only appear after it has run.
 * SetEbayAddress splits two raw street lines into street and house number, and the two
 * InitDisplayName methods build labels for lists and grids.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using rensatro.Models.Template;
using rensatro.Services.Data;

namespace rensatro.Models.Shippinglabel
{
    [Serializable]
	public class AddressModelType : IDataErrorInfo, INotifyPropertyChanged
	{
		[field: NonSerialized]
		public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Raises no event when the value is unchanged; strings compare by value, so assigning an
        /// equal string does nothing.
        /// </summary>
        protected bool SetField<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(field, value)) return false;
            field = value;
            OnPropertyChanged(propertyName);
            return true;
        }

		#region Properties
		public Int32 ID { get; set; }

        public String DisplayName { get; set; }
        
        /// <summary>
        /// Written only by ValidateInput and read back by the indexer for the LastName and Phone
        /// rules, which keeps error display consistent with the last validation.
        /// </summary>
        private CarrierCodeType? CarrierCode { get; set; }
		
        /// <summary>
        /// Also set only by ValidateInput; while it is false, an empty Mail is never reported.
        /// </summary>
        private bool ValidateMail { get; set; }
        
        private String _Company;
		public String Company { 
			get => _Company; 
			set => SetField(ref _Company, value, "Company");
		}

        private String _FirstName;
		public String FirstName { 
			get => _FirstName; 
			set => SetField(ref _FirstName, value, "FirstName");
		}

        private String _LastName;
		public String LastName { 
			get => _LastName;
			set => SetField(ref _LastName, value, "LastName");
		}

        private String _Street;
		public String Street { 
			get => _Street; 
			set => SetField(ref _Street, value, "Street");
		}

		private String _StreetNumber;

		public String StreetNumber { 
			get => _StreetNumber;
			set => SetField(ref _StreetNumber, value, "StreetNumber");
		} 

        private String _AddressAddition;
		public String AddressAddition { 
			get => _AddressAddition; 
			set => SetField(ref _AddressAddition, value, "AddressAddition");
		}

		private String _PostalCode;

		public String PostalCode
		{
			get => _PostalCode;
			set => SetField(ref _PostalCode, value, "PostalCode");
		}

		private String _Mail;

		public String Mail { 
			get => _Mail; 
			set => SetField(ref _Mail, value, "Mail");
		}

		private String _City;

		public String City
		{
			get => _City;
			set => SetField(ref _City, value, "City");
		}

		private Ebay.Trading.CountryCodeType? _Country;

		public Ebay.Trading.CountryCodeType? Country
		{
			get => _Country; 
			set => SetField(ref _Country, value, "Country");
		}

		private String _Phone;

		public String Phone { 
			get => _Phone; 
			set => SetField(ref _Phone, value, "Phone");
		}

		public String State { get; set; }

		public String VATNumber { get; set; }

		public AddressCodeType AddressType { get; set; }

		/// <summary>
		/// Returns true when no required field was flagged. returnValue collects failures and is
		/// inverted at the end, and each failing field is set to "" so the indexer shows a
		/// required-field message on it.
		/// </summary>
		public bool ValidateInput(CarrierCodeType? carrier = null, bool validateMail = false, bool streetRequired = false)
		{
			CarrierCode = carrier;
			ValidateMail = validateMail;
			var returnValue = false;

			if (carrier != null)
			{
				switch (carrier)
				{
					case CarrierCodeType.DHL:
					case CarrierCodeType.DPD:
					case CarrierCodeType.HERMES:
					case CarrierCodeType.GLS:

						// When a company is present, empty personal names become null so they are
						// not reported as missing.
						if (!String.IsNullOrEmpty(Company))
						{
							if(FirstName == "")
							{
								FirstName = null;
							}
							if (LastName == "")
							{
								LastName = null;
							}
						}
						// Without a first name, the remaining carrier checks are skipped and the
						// general company-or-name rule below decides. For example, with
						// CarrierCodeType.DPD, Company "C" and FirstName "", FirstName becomes
						// null, the switch breaks, and the general rule passes because Company is
						// set.
						if (String.IsNullOrEmpty(FirstName))
						{
							break;
						}
						
						if (Company == "")
						{
							Company = null;
						} 

						// For this carrier group a missing last name is required, except with
						// CarrierCodeType.DHL; the indexer applies the same exemption.
						if (String.IsNullOrEmpty(LastName) && carrier != CarrierCodeType.DHL)
						{
							LastName = "";
							returnValue = true;
						}
						
						break;

					// CarrierCodeType.DHL_EXPRESS requires company, first name and phone, each
					// flagged on its own.
					case CarrierCodeType.DHL_EXPRESS:
						if (String.IsNullOrWhiteSpace(Company))
						{
							Company = "";
							returnValue = true;
						}
						if (String.IsNullOrWhiteSpace(FirstName))
						{
							FirstName = "";
							returnValue = true;
						}
						if (String.IsNullOrWhiteSpace(Phone))
						{
							Phone = "";
							returnValue = true;
						}
						break;
				}
			}
			// Applies with or without a carrier: an address needs a company or a first name, and
			// when both are missing the failure is shown on Company.
			if (String.IsNullOrWhiteSpace(Company) && String.IsNullOrEmpty(FirstName))
			{
				Company = "";
				returnValue = true;
			}

			// When the street is optional, blank values become null, which clears any error shown
			// for them; otherwise blanks are set to "" and count as failures.
			if (!streetRequired)
			{
				if(Street == "")
				{
					Street = null;
				}
                if (StreetNumber == "")
                {
                    StreetNumber = null;
                }
            }
            else 
            { 
                if (String.IsNullOrWhiteSpace(Street))
                {
                    Street = "";
                    returnValue = true;
                }
                if (String.IsNullOrWhiteSpace(StreetNumber))
                {
                    StreetNumber = "";
                    returnValue = true;
                }
            }
            
            if (String.IsNullOrWhiteSpace(City))
            {
                City = "";
                returnValue = true;
            }
            if (String.IsNullOrWhiteSpace(PostalCode))
            {
                PostalCode = "";
                returnValue = true;
            }
            if (ValidateMail && String.IsNullOrWhiteSpace(Mail))
            {
                Mail = "";
                returnValue = true;
            }
            // Phone is required only for CarrierCodeType.DHL_EXPRESS; for any other carrier an
            // empty phone becomes null so no error is shown.
            if (CarrierCode != CarrierCodeType.DHL_EXPRESS && Phone == "")
            {
                Phone = null;
            }
            // A missing country stays null, which the indexer reports for Country, and it still
            // counts as a failure.
            if (Country == null)
            {
                Country = null;
                returnValue = true;
            }
			return !returnValue;
		}

		public void InitDisplayName()
		{ 
			// The bracketed label comes from a resource key picked by AddressType: "shipping" for
			// SHIPPING, "invoice" for INVOICE and "return" for anything else. With a null Company
			// and FirstName "F", the result is "[label] F"; with Company "C" it is "[label] C F".
			DisplayName = "[" + rensatro.Services.Data.ManageData.FindResource(AddressType == AddressCodeType.SHIPPING ? "shipping" : AddressType == AddressCodeType.INVOICE ? "invoice" : "return") + "] " + Company;
			DisplayName += (Company == null) ? FirstName : " " + FirstName;
			if(!String.IsNullOrEmpty(Street) || !String.IsNullOrEmpty(StreetNumber))
				DisplayName += $" ({Street} {StreetNumber})";
		}

		/// <summary>
		/// Same name logic without the type label, and the bracket also holds postal code and city,
		/// for example "C F (Road 1, 12345 Town)".
		/// </summary>
		public void InitGridDisplayName()
		{
			DisplayName = Company;
			DisplayName += (Company == null) ? FirstName : " " + FirstName;
            if (!String.IsNullOrEmpty(Street) || !String.IsNullOrEmpty(StreetNumber))
				DisplayName += $" ({Street} {StreetNumber}, {PostalCode} {City})";
            if (DisplayName == " ( )") DisplayName = "";
		}

		/// <summary>
		/// Both lines are first copied unchanged, so addresses that neither match a packstation
		/// pattern nor contain a house number keep their raw lines.
		/// </summary>
		public void SetEbayAddress(Ebay.AddressType address, bool setAddressAddition)
		{
			Street = address.Street1;
			StreetNumber = address.Street2;

			// Street1 is checked before Street2, and whichever line is not the station line is
			// passed along as a possible post number.
			if (IsPackstationOrPostfiliale(address.Street1))
            {
                SetPackstationOrPostfiliale(address.Street1, address.Street2);
                return;
            }
			if (IsPackstationOrPostfiliale(address.Street2))
			{
				SetPackstationOrPostfiliale(address.Street2, address.Street1);
				return;
			}

			// Matches a trailing house number: digits, an optional letter, and an optional
			// separator plus word. "Example Road 12a" gives StreetNumber "12a" and Street "Example
			// Road". For "FR" a leading number is taken instead, so "12 rue X" gives "12" and "rue
			// X".
			var regex = @"(\d+[a-zA-Z]?([\s/-]?\w*)?)$";
			if (address.Country == "FR")
			{
				regex = @"^(\d+)";
			}

			Regex re = new Regex(regex);

            String secondValue = null;
            
            if (!String.IsNullOrEmpty(address.Street1) && re.IsMatch(address.Street1))
            {
                StreetNumber = re.Match(address.Street1).Value.Trim();
                Street = re.Replace(address.Street1, "").Trim();
                secondValue = address.Street2;
            }
            else if (!String.IsNullOrEmpty(address.Street2) && re.IsMatch(address.Street2))
            {
                StreetNumber = re.Match(address.Street2).Value.Trim();
                Street = re.Replace(address.Street2, "").Trim();
                secondValue = address.Street1;
            }
            // Without a house number the lines stay unsplit and the other fields are kept.
            else
                return;
            
			// The line without the house number becomes either the address addition or the first
			// name, as the caller chooses.
			if (setAddressAddition)
                AddressAddition = secondValue;
            else
                FirstName = secondValue;
			
		}

        /// <summary>
        /// The other line becomes FirstName only if it looks like a post number. The station line
        /// is split at its first digit run, so "Packstation 123" gives Street "Packstation" and
        /// StreetNumber "123". Without digits, Street takes the whole line and StreetNumber keeps
        /// the raw value copied earlier.
        /// </summary>
        private void SetPackstationOrPostfiliale(String id, String postNumber)
        {
			if (IsPostNumber(postNumber))
			{
				FirstName = postNumber;
			}
			var splitted = Regex.Split(id, @"(\d+)");
			if (splitted.Length < 2)
			{
				Street = id;
				return;
			}
			Street = splitted[0].Trim();
			StreetNumber = splitted[1].Trim();
        }

        private bool IsPackstationOrPostfiliale(String value)
        {
            // Matching is case-insensitive, and a null line is treated as no match.
            var test = value?.ToLower(); 
			return (test?.Contains("packstation") == true ||
                    test?.Contains("postfiliale") == true);
		}
		
		private bool IsPostNumber(String value)
		{
			// Only a string made entirely of five or more digits counts.
			return !String.IsNullOrWhiteSpace(value) && System.Text.RegularExpressions.Regex.IsMatch(value, @"^\d{5,}$");
		}

		#region IDataErrorInfo Implementation

		/// <summary>
		/// No object-level error is reported; all errors come from the per-property indexer.
		/// </summary>
		public string Error => String.Empty;
        
        /// <summary>
        /// Reads the backing fields directly. "" means required but missing, except that LastName
        /// is exempt for CarrierCodeType.DHL, Mail is reported only when ValidateMail is set, and
        /// Phone only for CarrierCodeType.DHL_EXPRESS.
        /// </summary>
        public string this[string columnName]
		{
			get
			{
				switch (columnName)
				{
					case "Company": return this._Company == "" ? ManageData.FindResource("informationrequired") : null;
						
					case "FirstName": return this._FirstName == "" ? ManageData.FindResource("informationrequired") : null;

					case "LastName":
                        return this._LastName == "" && CarrierCode != CarrierCodeType.DHL ? ManageData.FindResource("informationrequired") : null;

					case "City":
						return this._City == "" ? ManageData.FindResource("informationrequired") : null;

					case "PostalCode":
						return this._PostalCode == "" ? ManageData.FindResource("informationrequired") : null;

					case "Country":
						return this._Country == null ? ManageData.FindResource("informationrequired") : null;

					case "Street":
						return this._Street == "" ? ManageData.FindResource("informationrequired") : null;

					case "StreetNumber":
						return this._StreetNumber == "" ? ManageData.FindResource("informationrequired") : null;

					case "Mail":
						return (this._Mail == "" && ValidateMail) ? ManageData.FindResource("informationrequired") : null;

                    case "Phone":
                        return (this._Phone == "" && CarrierCode == CarrierCodeType.DHL_EXPRESS) ? ManageData.FindResource("informationrequired") : null;
                        
                    default:
						return null;
				}
			}
		}
        #endregion


        #endregion
    }
}
