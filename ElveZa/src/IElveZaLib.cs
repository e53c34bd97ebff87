/*
 * Declares the COM dual interface for Exchange autodiscovery; call AutoDiscover, then read
 * ResultUrl or LastError.
 */
using System;
using System.Runtime.InteropServices;

namespace ElveZa
{
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [Guid("7A2A2495-B928-4d7b-9BAE-EC4D4F253FDE")]
    public interface IElveZaLib
    {
        bool AutoDiscover(string sEmailAddress, string sUsername, string sPassword);
        /// <summary>
        /// Sets a flag that AutoDiscover's wait loop polls before aborting its worker thread.
        /// </summary>
        void Cancel();

        string ResultUrl{get;}
        string LastError { get; }
    }
}
