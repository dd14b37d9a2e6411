/*
 * What the wizards and engines ask of a migration destination: its credentials, connection,
 * mailbox objects and mailbox enumeration. Members are those the callers use.
 */
using System.Collections.Generic;

namespace CLoud_Interfaces
{
    /// <summary>
    /// IMAP destinations fill all four values; Office 365 callers read the tenant id, client id
    /// and secret through the host name, port and password getters.
    /// </summary>
    public interface IDestinationCredtionals
    {
        string GetHostName();
        void SetHostName(string HostName);
        string GetPassword();
        void SetPassword(string Password);
        string GetUserEmail();
        void SetUserEmail(string UserEmail);
        string GetPort();
        void SetPort(string Port);
    }

    public interface IDestinationConnection
    {
        bool Connect(IDestinationCredtionals destinationCredtionals, ref string strErrMessage, int nTimeOut = 10);
    }

    public interface IDestinationObject
    {
        string GetUserEmailId();
        void setUserEmailId(string UserEmailId);
        string GetUserName();
        IDestinationCredtionals GetDestinationCredtional();
        void SetDestinationCredtional(IDestinationCredtionals destinationCredtional);
        string GetDestinationType();
        void SetDestinationType(string DestinationType);
    }

    public interface IDestinationEnumerator
    {
        bool EnumeratorObject(IDestinationConnection destinationConnection, List<IDestinationObject> destinationObjectList, IDestinationObject destinationObject, ref string strErrorMessage, string Type = "User");
    }
}
