/*
 * Checks that OBDELIXRegistry creates a nested key path under the current user and can open it
 * again with its value. Opening a path whose middle part does not exist must give a null
 * CurrentKey. The test's root key is deleted at the end.
 */
using Microsoft.Win32;
using PelteLor;
using Xunit;

namespace ObroVik.Tests
{
	public class PelteLorTests
	{
		[Fact]
		public void RegistryPathIsCreatedLevelByLevelAndAMissingPartLeavesNoKey()
		{
			using (OBDELIXRegistry key = OBDELIXRegistry.CurrentUser.CreateKey(@"Software\ObroVikTests\A\B"))
				key.CurrentKey.SetValue("Value", "1");
			using (OBDELIXRegistry key = OBDELIXRegistry.CurrentUser.OpenKey(@"Software\ObroVikTests\A\B", false))
				Assert.Equal("1", key.CurrentKey.GetValue("Value"));
			using (OBDELIXRegistry key = OBDELIXRegistry.CurrentUser.OpenKey(@"Software\ObroVikTests\Missing\B", false))
				Assert.Null(key.CurrentKey);
			Registry.CurrentUser.DeleteSubKeyTree(@"Software\ObroVikTests");
		}
	}
}
