namespace ALRITRA.Service.LicenseServer {
    using System;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="LicenseServer.ILicenseServer")]
    public interface ILicenseServer {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ILicenseServer/ChangeEmail", ReplyAction="http://tempuri.org/ILicenseServer/ChangeEmailResponse")]
        bool ChangeEmail(string oldEmail, string newEmail, string SerialK);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ILicenseServer/ChangeEmailTrial", ReplyAction="http://tempuri.org/ILicenseServer/ChangeEmailTrialResponse")]
        bool ChangeEmailTrial(string oldEmail, string newEmail, string HId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ILicenseServer/TrialLicense", ReplyAction="http://tempuri.org/ILicenseServer/TrialLicenseResponse")]
        string TrialLicense(string Name, string CName, string CAddress, string mNo, string Email, string HId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ILicenseServer/License", ReplyAction="http://tempuri.org/ILicenseServer/LicenseResponse")]
        string License(string Name, string CName, string CAddress, string mNo, string Email, string SerialK, string HId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ILicenseServer/CheckLicense", ReplyAction="http://tempuri.org/ILicenseServer/CheckLicenseResponse")]
        bool CheckLicense(string LicenseKey, string MachineId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ILicenseServer/CheckAndRenewLicense", ReplyAction="http://tempuri.org/ILicenseServer/CheckAndRenewLicenseResponse")]
        bool CheckAndRenewLicense(out string NewString, string LicenseKey, string MachineId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ILicenseServer/CheckLicenseCount", ReplyAction="http://tempuri.org/ILicenseServer/CheckLicenseCountResponse")]
        ALRITRA.Service.LicenseServer.ReturnValue CheckLicenseCount(string LicenseKey);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ILicenseServer/UpdatedLicenseVersion", ReplyAction="http://tempuri.org/ILicenseServer/UpdatedLicenseVersionResponse")]
        bool UpdatedLicenseVersion(string SerialK, string HId, string version);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ILicenseServer/UpdatedTrialVersion", ReplyAction="http://tempuri.org/ILicenseServer/UpdatedTrialVersionResponse")]
        bool UpdatedTrialVersion(string email, string HId, string version);
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class LicenseServerClient : System.ServiceModel.ClientBase<ALRITRA.Service.LicenseServer.ILicenseServer>, ALRITRA.Service.LicenseServer.ILicenseServer {
        
        public LicenseServerClient() {
        }
        
        public LicenseServerClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public LicenseServerClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public LicenseServerClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public LicenseServerClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public bool ChangeEmail(string oldEmail, string newEmail, string SerialK) {
            return base.Channel.ChangeEmail(oldEmail, newEmail, SerialK);
        }
        
        public bool ChangeEmailTrial(string oldEmail, string newEmail, string HId) {
            return base.Channel.ChangeEmailTrial(oldEmail, newEmail, HId);
        }
        
        public string TrialLicense(string Name, string CName, string CAddress, string mNo, string Email, string HId) {
            return base.Channel.TrialLicense(Name, CName, CAddress, mNo, Email, HId);
        }
        
        public string License(string Name, string CName, string CAddress, string mNo, string Email, string SerialK, string HId) {
            return base.Channel.License(Name, CName, CAddress, mNo, Email, SerialK, HId);
        }
        
        public bool CheckLicense(string LicenseKey, string MachineId) {
            return base.Channel.CheckLicense(LicenseKey, MachineId);
        }
        
        public bool CheckAndRenewLicense(out string NewString, string LicenseKey, string MachineId) {
            return base.Channel.CheckAndRenewLicense(out NewString, LicenseKey, MachineId);
        }
        
        public ALRITRA.Service.LicenseServer.ReturnValue CheckLicenseCount(string LicenseKey) {
            return base.Channel.CheckLicenseCount(LicenseKey);
        }
        
        public bool UpdatedLicenseVersion(string SerialK, string HId, string version) {
            return base.Channel.UpdatedLicenseVersion(SerialK, HId, version);
        }
        
        public bool UpdatedTrialVersion(string email, string HId, string version) {
            return base.Channel.UpdatedTrialVersion(email, HId, version);
        }
    }
}
