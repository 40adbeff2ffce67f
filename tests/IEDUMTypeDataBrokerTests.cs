// Tests of IEDUMTypeDataBroker: the factory settings job.
using System.Linq;

using DRAVEVIO.PCM.Tools.IEDUM.BusinessObjects;
using IEDUMDispathcerAvanti;
using Xunit;

namespace IEDUMDispathcerAvanti.Tests
{
	public class IEDUMTypeDataBrokerTests
	{
		[Fact]
		public void GenerateFactorySettingsLeavesBothPasswordsAt001AndUserManagementOff()
		{
			IEDUMObjectFactory factory = new IEDUMObjectFactory();

			// The broker is not initialized, and it is still expected to give HMI_pass and
			// commpass, in that order, both at "001", with user management disabled.
			new IEDUMTypeDataBroker().GenerateFactorySettings(factory);

			Assert.False(factory.IEDUMObjects.UserManagementEnabled);
			Assert.Equal(new[] { "HMI_pass=001", "commpass=001" }, factory.IEDUMObjects.Passwords.Select(p => p.Name + "=" + p.PasswordValue));
		}
	}
}
