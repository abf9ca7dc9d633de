/*
 * Serializable regulatory block plus the types it nests: documents by ID, hazmat and
 * product-safety data, an energy label, and person/address records for manufacturer, economic
 * operator and responsible persons. PersonAddressType carries the only logic: HasEntry tests
 * whether any contact field is filled, UpdateValues copies contact fields from another record, and
 * InitResponsiblePersonTypes replaces Types with a fixed one-entry list.
 */
using rensatro.Models.Ebay.Trading;
using System;
using System.Collections.Generic;

namespace rensatro.Models.Ebay
{
    [Serializable]
    public class RegulatoryType
    {
        public Energyefficiencylabel EnergyEfficiencyLabel { get; set; }
        public Hazmat Hazmat { get; set; }
        public DocumentsType Documents { get; set; }
        public PersonAddressType EconomicOperator { get; set; }
        public PersonAddressType Manufacturer { get; set; }
        public ProductSafetyType ProductSafety { get; set; }
        public ResponsiblePersonsType ResponsiblePersons { get; set; }
        public double RepairScore { get; set; }
    }

    [Serializable]
    public class DocumentsType
    {
        public List<DocumentType> Document { get; set; }
    }

    [Serializable]
    public class DocumentType
    {
        public string DocumentID { get; set; }
    }

    [Serializable]
    public class ProductSafetyType
    {
        public string Component { get; set; }
        public Pictograms Pictograms { get; set; }
        public Statements Statements { get; set; }
    }

    [Serializable]
    public class ResponsiblePersonsType
    {
        public List<PersonAddressType> ResponsiblePerson { get; set; }
    }

    [Serializable]
    public class PersonAddressType
    {
        public string ProfileName { get; set; }

        public string CityName { get; set; }

        public string CompanyName { get; set; }

        public CountryCodeType Country { get; set; }

        public string Email { get; set; }

        public string Phone { get; set; }

        public string PostalCode { get; set; }

        public string StateOrProvince { get; set; }

        public string Street1 { get; set; }

        public string Street2 { get; set; }

        /// <summary>
        /// Null until InitResponsiblePersonTypes or a caller assigns it; UpdateValues does not copy
        /// it.
        /// </summary>
        public ResponsiblePersonCodeTypes Types { get; set; }

        /// <summary>
        /// True when at least one of the eight contact strings is non-empty; ProfileName, Country
        /// and Types are not checked, so a record with only those set reports false.
        /// </summary>
        public bool HasEntry()
        {
            return !string.IsNullOrEmpty(this.CityName)
                        || !string.IsNullOrEmpty(this.CompanyName)
                        || !string.IsNullOrEmpty(this.Email)
                        || !string.IsNullOrEmpty(this.Phone)
                        || !string.IsNullOrEmpty(this.PostalCode)
                        || !string.IsNullOrEmpty(this.StateOrProvince)
                        || !string.IsNullOrEmpty(this.Street1)
                        || !string.IsNullOrEmpty(this.Street2);
        }

        /// <summary>
        /// Overwrites Country and the eight contact strings with the other record's values, nulls
        /// included, while ProfileName and Types keep their current values; a null argument changes
        /// nothing.
        /// </summary>
        public void UpdateValues(PersonAddressType address)
        {
            if(address == null)
            {
                return;
            }

            this.CityName = address.CityName;
            this.CompanyName = address.CompanyName;
            this.Country = address.Country;
            this.Email = address.Email;
            this.Phone = address.Phone;
            this.PostalCode = address.PostalCode;
            this.StateOrProvince = address.StateOrProvince;
            this.Street1 = address.Street1;
            this.Street2 = address.Street2;
        }

        /// <summary>
        /// Replaces any existing Types with a new list holding just "EUResponsiblePerson".
        /// </summary>
        public void InitResponsiblePersonTypes()
        {
            this.Types = new ResponsiblePersonCodeTypes
            {
                Type = new List<string> { "EUResponsiblePerson" }
            };
        }
    }

    [Serializable]
    public class ResponsiblePersonCodeTypes
    {
        public List<string> Type { get; set; }
    }

    [Serializable]
    public class Energyefficiencylabel
    {
        public string ImageUrl { get; set; }

        public string ProductInformationsheet { get; set; }
    }
}
