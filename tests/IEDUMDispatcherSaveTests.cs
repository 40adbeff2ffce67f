// Tests of IEDUMDispatcher.SaveIEDUMObjects against the stand-in IED of PCMCommunicationWrapper, which all of them share.
using System.Collections.Generic;
using System.Linq;

using DRAVEVIO.PCM.Communication;
using DRAVEVIO.PCM.Data;
using DRAVEVIO.PCM.Data.EnumTypes;
using DRAVEVIO.PCM.PCMInterfaces;
using DRAVEVIO.PCM.Tools.IEDUM.BusinessObjects;
using DRAVEVIO.PCM.Utility.Exceptions;
using IEDUMDispathcerAvanti;
using Xunit;

namespace IEDUMDispathcerAvanti.Tests
{
	/// <summary>
	/// All tests share the static PCMCommunicationWrapper.IED, so each test sets it first, through
	/// Attach or to null.
	/// </summary>
	public class IEDUMDispatcherSaveTests
	{
		/// <summary>
		/// xUnit creates a new class instance for each test, so each test gets its own dispatcher.
		/// </summary>
		private IEDUMDispatcher dispatcher = new IEDUMDispatcher();

		private static IPCMNavigatorStructureObject Ied(IPCMNavigatorStructureObject parent)
		{
			return new PCMNavigatorStructureObject(new DataStructureObject(DataStructureObjectType.Unknown), parent);
		}

		private static IEDUMObjects Passwords(string hmi, string comm)
		{
			IEDUMObjects objects = new IEDUMObjects();
			objects.Passwords.AddItem(new Password(hmi, "HMI Password", "HMI_pass"));
			objects.Passwords.AddItem(new Password(comm, "Communication Password", "commpass"));
			return objects;
		}

		/// <summary>
		/// Replaces the whole dictionary. "F" holds the type, and each listed address starts at
		/// "0". A job that touches any address not listed ends as Failed.
		/// </summary>
		private static void Attach(string type, params string[] addresses)
		{
			PCMCommunicationWrapper.IED = new Dictionary<string, string> { { "F", type } };
			foreach (string address in addresses)
				PCMCommunicationWrapper.IED[address] = "0";
		}

		[Fact]
		public void SaveWritesPasswordsToIedAndLoadReturnsThem()
		{
			Attach("REF610", "000V162", "000V163");
			IPCMNavigatorStructureObject ied = Ied(null);
			dispatcher.DataTransmissionStatusEvent += e => { };

			// Expected to write the HMI value to 000V162 and the communication value to 000V163.
			dispatcher.SaveIEDUMObjects(ied, Passwords("123", "45"));

			Assert.Equal("123", PCMCommunicationWrapper.IED["000V162"]);
			Assert.Equal("45", PCMCommunicationWrapper.IED["000V163"]);
			Assert.Equal(new[] { "123", "45" }, dispatcher.LoadIEDUMObjects(ied).Passwords.Select(p => p.PasswordValue));
		}

		[Fact]
		public void SaveFailsWithTheFailedStepsMessage()
		{
			PCMCommunicationWrapper.IED = null;
			// With no IED, the wrapper reports Disconnected, which is expected to surface as this
			// message.
			Assert.Equal("The IED is offline.", Assert.Throws<PCMToolException>(() => dispatcher.SaveIEDUMObjects(Ied(null), Passwords("1", "2"))).Message);

			Attach("REF615", "000V162", "000V163");
			// An IED of type REF615 is expected to be refused before any password is written.
			Assert.Equal("The IED's type does not match.", Assert.Throws<PCMToolException>(() => dispatcher.SaveIEDUMObjects(Ied(null), Passwords("1", "2"))).Message);

			// 000V162 is not attached, so the HMI password write job fails.
			Attach("REF610", "000V163");
			Assert.Equal("Setting the HMI password failed.", Assert.Throws<PCMToolException>(() => dispatcher.SaveIEDUMObjects(Ied(null), Passwords("1", "2"))).Message);
		}

		[Fact]
		public void SaveUnderVLDialupLinkReachesIed()
		{
			Attach("REF610", "000V162", "000V163");
			DataStructureObject link = new DataStructureObject(DataStructureObjectType.CommunicationLink);
			link.SetPropertyValue("ConnectionType", DataStructureObject.DefaultTable, Connection.VLDialup);

			// The IED's parent is a link set to VLDialup, and the HMI value is still expected to
			// reach 000V162.
			dispatcher.SaveIEDUMObjects(Ied(new PCMNavigatorStructureObject(link, null)), Passwords("7", "8"));

			Assert.Equal("7", PCMCommunicationWrapper.IED["000V162"]);
		}
	}
}
