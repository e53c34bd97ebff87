using System;

namespace SendLaterHelper
{
    /// <summary>
    /// Commands that arrive as WM_COPYDATA text. FormMain.OnCopyData calls the method whose name
    /// matches the first argument, case ignored; args[0] is the command itself.
    /// </summary>
    public interface ICopyDataMethods
    {
        void LaunchWizzard(String[] args);
        void LaunchWelcome(String[] args);
        void UpdateSession(String[] args);
        void ShowExitWarning(String[] args);
        void Exit(String[] args);
        void UpdateRecipients(String[] args);
        void SaveSetting(String[] args);
        void TestArgs(String[] args);
        void SetRest(String[] args);
        void ShowForm_Activate1_End(String[] args);
        void ShowForm_Limits1_End(String[] args);
    }
}
