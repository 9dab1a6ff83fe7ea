namespace ALRITRA.Service.LicenseServer {
    using System.Runtime.Serialization;
    using System;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="ReturnValue", Namespace="http://schemas.datacontract.org/2004/07/ALRITRA.LicenseServer")]
    public partial class ReturnValue : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int AvaiableLicenseField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.DateTime LastLicensesUsedOnField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int TotalLicenseField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int UsedLicenseField;
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int AvaiableLicense {
            get {
                return this.AvaiableLicenseField;
            }
            set {
                if ((this.AvaiableLicenseField.Equals(value) != true)) {
                    this.AvaiableLicenseField = value;
                    this.RaisePropertyChanged("AvaiableLicense");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime LastLicensesUsedOn {
            get {
                return this.LastLicensesUsedOnField;
            }
            set {
                if ((this.LastLicensesUsedOnField.Equals(value) != true)) {
                    this.LastLicensesUsedOnField = value;
                    this.RaisePropertyChanged("LastLicensesUsedOn");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int TotalLicense {
            get {
                return this.TotalLicenseField;
            }
            set {
                if ((this.TotalLicenseField.Equals(value) != true)) {
                    this.TotalLicenseField = value;
                    this.RaisePropertyChanged("TotalLicense");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int UsedLicense {
            get {
                return this.UsedLicenseField;
            }
            set {
                if ((this.UsedLicenseField.Equals(value) != true)) {
                    this.UsedLicenseField = value;
                    this.RaisePropertyChanged("UsedLicense");
                }
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
