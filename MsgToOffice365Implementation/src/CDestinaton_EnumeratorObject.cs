/*
 * Lists the tenant's mailbox users as destination objects. It takes a token from the connection
 * and asks CUser.GetMailBoxUSer for the users. It then appends one CDestination_Office365Object
 * per user to the caller's list, so entries already in the list are kept and duplicates are not
 * checked.
 */
using CLoud_Interfaces;
using GraphHandler;
using System;
using System.Collections.Generic;

namespace MsgToOffice365Implementation
{
    public class CDestinaton_EnumeratorObject:IDestinationEnumerator
    {
        public bool EnumeratorObject(IDestinationConnection destinationConnection,List<IDestinationObject> destinationObjectList ,IDestinationObject destinationObject, ref string strErrorMessage,string Type="User")
        {
            try
            {
                // Only the "User" type, which is the default, does any work. Any other value
                // leaves the list untouched.
                if (Type=="User")
                {
                    string strAccessToke = string.Empty;
                    // The cast requires a CDestination_ConnectionObject. GetAccessToken may
                    // reconnect here if the cached token has expired, and an empty token ends the
                    // call with false.
                    strAccessToke = ((CDestination_ConnectionObject)destinationConnection).GetAccessToken(ref strErrorMessage);
                    if (strAccessToke != string.Empty)
                    {
                        CUser ObjUser = new CUser();
                        List<CUserProperty> UserList = ObjUser.GetMailBoxUSer(strAccessToke, ref strErrorMessage);
                        // An empty user list also gives false, the same result as a missing token.
                        if (UserList.Count > 0)
                        {
                            foreach (var item in UserList)
                            {
                                CDestination_Office365Object obj = new CDestination_Office365Object();
                                obj.setUserEmailId(item.UserPrincipalName);
                                obj.SetUserName(item.DisplayName);
                                obj.SetUserid(item.id);
                                destinationObjectList.Add(obj);
                            }
                            return true;
                        }
                        else
                            return false;
                    }
                    else
                        return false;
                }
                
            }
            catch (Exception Ex )
            {

                string strMsg =  Ex.Message;
                strErrorMessage = strMsg;
                return false;
            }
            return true;
        }



    }
}
