namespace ALRITRA.TrayIconService.UpdateService {
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="UpdateService.IUpdateService")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public interface IUpdateService {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUpdateService/GetLatestVersion", ReplyAction="http://tempuri.org/IUpdateService/GetLatestVersionResponse")]
        System.Version GetLatestVersion();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUpdateService/GetLatestVersion2008", ReplyAction="http://tempuri.org/IUpdateService/GetLatestVersion2008Response")]
        System.Version GetLatestVersion2008();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUpdateService/GetLatestVersionPath", ReplyAction="http://tempuri.org/IUpdateService/GetLatestVersionPathResponse")]
        string GetLatestVersionPath(System.Version vr);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUpdateService/GetLatestVersionPath2008", ReplyAction="http://tempuri.org/IUpdateService/GetLatestVersionPath2008Response")]
        string GetLatestVersionPath2008(System.Version vr);
    }
}
