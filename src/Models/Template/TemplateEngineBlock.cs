/*
 * Holds one editable block of a template: its names, inline item-type names, inline and main
 * content, size, variable type, hidden flag and last measured height. Only Content notifies
 * bindings, through SetField, which skips the event when the new value equals the old one.
 * ItemTypeInlineNames has no initializer and stays null until assigned.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace rensatro.Models.Template
{
    public class TemplateEngineBlock : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Returns false and raises no event when the value is unchanged; strings compare by value.
        /// </summary>
        protected bool SetField<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(field, value)) return false;
            field = value;
            OnPropertyChanged(propertyName);
            return true;
        }

        public String Name { get; set; }
        public String DisplayName { get; set; }

        public List<String> ItemTypeInlineNames { get; set; }
		
		public String InlineContent { get; set; }
		private string _Content;
		public String Content { 
			get => _Content; 
			set => SetField(ref _Content, value, "Content"); 
		}
		
		  

		public TemplateEngineBlockSize BlockSize { get; set; }

		public TemplateEngineBlockVariableType Type { get; set; }

		public Boolean Hidden { get; set; }

		public double LastHeight { get; set; }
  
        
    }
}
