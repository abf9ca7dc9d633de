/*
 * Describes an HTML listing template: ids, name, body, source, version and a type that
 * CheckTemplateType derives from a marker comment in the body. The constructor starts with an
 * empty body and version "0". Only IsDefault raises PropertyChanged; IsChecked and the other
 * properties change without notifying bindings.
 */
using System;
using System.ComponentModel;
using rensatro.Services.Data;

namespace rensatro.Models.Template {
    [Serializable]
    public class HTMLTemplate : INotifyPropertyChanged {
        #region Properties

        public HTMLTemplate() {
            this.Template = String.Empty;
			this.Version = "0";
		}

        public Int32 TemplateId { get; set; }
        public Int32 TemplateRefId { get; set; }

        public String Name { get; set; }

        public String Template { get; set; }

        public String Source { get; set; }

        public String Version { get; set; }

        public TemplateCodeType TemplateType { get; set; }

        /// <summary>
        /// A null Template gives DefaultTemplate. For source "bull_media" the marker is prepended
        /// once. Templates that contain the marker become EngineTemplate; otherwise TemplateType
        /// keeps its current value.
        /// </summary>
        public void CheckTemplateType()
        {
            if(this.Template!=null)
            {
                // Once the marker is prepended, Contains is true on later calls, so the marker is
                // added at most once however often the method runs.
                if(Source == "bull_media" && !this.Template.Contains("rensatro_template"))
                {
                    TemplateType = TemplateCodeType.EngineTemplate;
                    this.Template = "<!--rensatro_template-->\n" + this.Template;
                }
                else if(this.Template.Contains("rensatro_template"))
                    TemplateType = TemplateCodeType.EngineTemplate;
            }
            else
                TemplateType = TemplateCodeType.DefaultTemplate;
        }

		private bool _IsDefault;

		/// <summary>
		/// Plain property; unlike IsDefault, changing it does not notify bindings.
		/// </summary>
		public bool IsChecked { get; set; }

		public event PropertyChangedEventHandler PropertyChanged;

		protected virtual void RaisePropertyChanged(string propertyName) {
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}

		/// <summary>
		/// The setter always raises PropertyChanged, even when the value does not change.
		/// </summary>
		public bool IsDefault
		{
			get => _IsDefault;
			set
			{
				_IsDefault = value;
				RaisePropertyChanged("IsDefault");
			}
		}

        #endregion
    }
}
