/*
 * Checks that three custom actions, each run on a session opened from TorneZa.msi, succeed and set
 * their property to the expected name.
 */
using System;
using Microsoft.Deployment.WindowsInstaller;
using Xunit;

namespace TorneZa.Tests
{
	public class CustomActionsTests
	{
		[Fact]
		public void GetSystemAccountName() => Check(CustomActions.GetSystemAccountName, "SYSTEM_ACCOUNT_NAME", "SYSTEM");

		[Fact]
		public void GetAdministratorsGroupName() => Check(CustomActions.GetAdministratorsGroupName, "ADMINS_GROUP_NAME", "Administrators");

		[Fact]
		public void GetUsersGroupName() => Check(CustomActions.GetUsersGroupName, "USERS_GROUP_NAME", "Users");

		static void Check(Func<Session, ActionResult> action, string property, string name)
		{
			using (Session session = Installer.OpenPackage("TorneZa.msi", true))
			{
				// Asserting the result first reports a failed action as such, not as a wrong name.
				Assert.Equal(ActionResult.Success, action(session));
				Assert.Equal(name, session[property]);
			}
		}
	}
}
