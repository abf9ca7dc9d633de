/*
 * Groups template blocks into a section that the UI can show, hide, expand and check. InnerBlocks
 * is an ObservableCollection, so adding or removing blocks is reported to bindings even though the
 * property itself does not notify. Visible and IsExpanded notify through SetField, while Label,
 * DisplayName and Checked do not.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace rensatro.Models.Template {
    public class TemplateEngineSection : INotifyPropertyChanged {
        public event PropertyChangedEventHandler PropertyChanged;

        public ObservableCollection<TemplateEngineBlock> InnerBlocks { get; set; }
        public String Label { get; set; }

        public String DisplayName { get; set; }

        private bool _Visible;
        public bool Visible
        {
            get => _Visible;
            set => SetField(ref _Visible, value, "Visible");
        }

        private bool _IsExpanded;
        public bool IsExpanded
        {
			get => _IsExpanded;
            set => SetField(ref _IsExpanded, value, "IsExpanded");
		}

		/// <summary>
		/// Plain property; changes to it do not notify bindings.
		/// </summary>
		public Boolean Checked { get; set; }
		 
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null) {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        protected bool SetField<T>(ref T field, T value, [CallerMemberName] string propertyName = null) {
            if (EqualityComparer<T>.Default.Equals(field, value)) return false;
            field = value;
            OnPropertyChanged(propertyName);
            return true;
        }

        /// <summary>
        /// InnerBlocks is always created here, so callers can add blocks straight away. Sections
        /// start visible, and IsExpanded keeps its default of false.
        /// </summary>
        public TemplateEngineSection() {
            this.InnerBlocks = new ObservableCollection<TemplateEngineBlock>();
            this.Visible = true;
        }
    }
}
