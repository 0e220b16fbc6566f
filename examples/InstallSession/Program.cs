/*
 * Opens TorneZa.msi as an installer session and runs three custom actions on it, printing what
 * each returns and sets.
 */
using System;
using Microsoft.Deployment.WindowsInstaller;

namespace TorneZa
{
	class Program
	{
		static void Main()
		{
			using (Session session = Installer.OpenPackage("TorneZa.msi", true))
			{
				Run(session, CustomActions.GetSystemAccountName, "SYSTEM_ACCOUNT_NAME");
				Run(session, CustomActions.GetAdministratorsGroupName, "ADMINS_GROUP_NAME");
				Run(session, CustomActions.GetUsersGroupName, "USERS_GROUP_NAME");
			}
		}

		static void Run(Session session, Func<Session, ActionResult> action, string property)
		{
			// C# evaluates arguments left to right, so the property is read after the action has
			// run.
			Console.WriteLine("{0}: {1}, {2}={3}", action.Method.Name, action(session), property, session[property]);
		}
	}
}
