/*
 * Three Windows Installer custom actions look up the local names of well-known accounts
 * (LocalSystem, built-in Administrators, built-in Users) from their fixed security identifiers, so
 * the result follows the system's own naming rather than a hard-coded string. Each action strips
 * the domain prefix, stores the bare name in an installer property and reports failure when no
 * name is found. They share no state and can run in any order.
 */
using System;
using System.Security.Principal;
using Microsoft.Deployment.WindowsInstaller;

namespace TorneZa
{
    public class CustomActions
    {
        [CustomAction]
        public static ActionResult GetSystemAccountName(Session session)
        {
            string systemAccountName = null;

            try
            {
                // The null second argument is the domain SID, which these built-in SID types do
                // not need.
                var accountId = new SecurityIdentifier(WellKnownSidType.LocalSystemSid, null);
                // Translate throws when the SID cannot be mapped, and the catch below turns that
                // into a logged failure.
                var account = accountId.Translate(typeof(NTAccount));
                if (account.Value != null)
                {
                    string[] values = account.Value.Split('\\');
                    // A value such as "NT AUTHORITY\SYSTEM" splits into two parts, and "SYSTEM" is
                    // kept; a value without exactly one backslash leaves the name null.
                    if (values.Length == 2)
                    {
                        systemAccountName = values[1];
                    }
                }
            }
            catch (Exception exception)
            {
                // The exception is logged, not rethrown, so the null check below decides the
                // result.
                session.Log("Error: {0}", exception);
            }

            if (systemAccountName == null)
            {
                // On failure SYSTEM_ACCOUNT_NAME is left unset.
                return ActionResult.Failure;
            }
            else
            {
                session["SYSTEM_ACCOUNT_NAME"] = systemAccountName;
                return ActionResult.Success;
            }
        }

        [CustomAction]
        public static ActionResult GetAdministratorsGroupName(Session session)
        {
            string administratorsGroupName = null;

            try
            {
                // Same steps for the Administrators group: "BUILTIN\Administrators" yields
                // "Administrators".
                var accountId = new SecurityIdentifier(WellKnownSidType.BuiltinAdministratorsSid, null);
                var account = accountId.Translate(typeof(NTAccount));
                if (account.Value != null)
                {
                    string[] values = account.Value.Split('\\');
                    if (values.Length == 2)
                    {
                        administratorsGroupName = values[1];
                    }
                }
            }
            catch (Exception exception)
            {
                session.Log("Error: {0}", exception);
            }

            if (administratorsGroupName == null)
            {
                return ActionResult.Failure;
            }
            else
            {
                // ADMINS_GROUP_NAME is written only on success.
                session["ADMINS_GROUP_NAME"] = administratorsGroupName;
                return ActionResult.Success;
            }
        }

        [CustomAction]
        public static ActionResult GetUsersGroupName(Session session)
        {
            string usersGroupName = null;

            try
            {
                // Same steps for the Users group: "BUILTIN\Users" yields "Users".
                var accountId = new SecurityIdentifier(WellKnownSidType.BuiltinUsersSid, null);
                var account = accountId.Translate(typeof(NTAccount));
                if (account.Value != null)
                {
                    string[] values = account.Value.Split('\\');
                    if (values.Length == 2)
                    {
                        usersGroupName = values[1];
                    }
                }
            }
            catch (Exception exception)
            {
                session.Log("Error: {0}", exception);
            }

            if (usersGroupName == null)
            {
                return ActionResult.Failure;
            }
            else
            {
                // USERS_GROUP_NAME is written only on success.
                session["USERS_GROUP_NAME"] = usersGroupName;
                return ActionResult.Success;
            }
        }
    }
}
