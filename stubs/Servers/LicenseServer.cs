// Stand-in for the licence server, which is not to be had here: the project's own ILicenseServer contract, refusing
// every licence and printing each call with its arguments.
using System;
using ALRITRA.Service.LicenseServer;

namespace Stubs.Servers
{
    public class LicenseServer : ILicenseServer
    {
        static T Refuse<T>(T answer, string call, params object[] args)
        {
            Console.WriteLine("{0}({1}): refused", call, string.Join(", ", args));
            return answer;
        }

        public bool ChangeEmail(string oldEmail, string newEmail, string SerialK) => Refuse(false, "ChangeEmail", oldEmail, newEmail, SerialK);

        public bool ChangeEmailTrial(string oldEmail, string newEmail, string HId) => Refuse(false, "ChangeEmailTrial", oldEmail, newEmail, HId);

        public string TrialLicense(string Name, string CName, string CAddress, string mNo, string Email, string HId) =>
            Refuse("", "TrialLicense", Name, CName, CAddress, mNo, Email, HId);

        public string License(string Name, string CName, string CAddress, string mNo, string Email, string SerialK, string HId) =>
            Refuse("", "License", Name, CName, CAddress, mNo, Email, SerialK, HId);

        public bool CheckLicense(string LicenseKey, string MachineId) => Refuse(false, "CheckLicense", LicenseKey, MachineId);

        public bool CheckAndRenewLicense(out string NewString, string LicenseKey, string MachineId)
        {
            NewString = "";
            return Refuse(false, "CheckAndRenewLicense", LicenseKey, MachineId);
        }

        public ReturnValue CheckLicenseCount(string LicenseKey) => Refuse(new ReturnValue(), "CheckLicenseCount", LicenseKey);

        public bool UpdatedLicenseVersion(string SerialK, string HId, string version) => Refuse(false, "UpdatedLicenseVersion", SerialK, HId, version);

        public bool UpdatedTrialVersion(string email, string HId, string version) => Refuse(false, "UpdatedTrialVersion", email, HId, version);
    }
}
