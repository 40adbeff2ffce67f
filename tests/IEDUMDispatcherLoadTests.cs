// Tests of IEDUMDispatcher.LoadIEDUMObjects: the passwords from the IED's stored data.
using System.Collections.Generic;
using System.Linq;

using DRAVEVIO.PCM.Data;
using DRAVEVIO.PCM.Data.EnumTypes;
using DRAVEVIO.PCM.PCMInterfaces;
using DRAVEVIO.PCM.PCMInterfaces.Tools.IEDUM;
using IEDUMDispathcerAvanti;
using Xunit;

namespace IEDUMDispathcerAvanti.Tests
{
	public class IEDUMDispatcherLoadTests
	{
		/// <summary>
		/// Builds a new dispatcher and records each status event as "progress status". Each
		/// password is flattened to "name=value=description" for comparison. The object has no
		/// parent.
		/// </summary>
		private static string[] Load(DataStructureObject dso, List<string> events)
		{
			IEDUMDispatcher dispatcher = new IEDUMDispatcher();
			dispatcher.DataTransmissionStatusEvent += e => events.Add(e.Progress + " " + e.Status);
			return dispatcher.LoadIEDUMObjects(new PCMNavigatorStructureObject(dso, null)).Passwords
				.Select(p => p.Name + "=" + p.PasswordValue + "=" + p.Description).ToArray();
		}

		[Fact]
		public void LoadReturnsStoredPasswordsAndReportsProgress()
		{
			DataStructureObject dso = new DataStructureObject(DataStructureObjectType.Unknown);
			// Loaded values come from the PD_IEDValue table, under UM_HMIPassValue and
			// UM_CommPassValue.
			dso.CreatePropertyTable("PD_IEDValue");
			dso.SetPropertyValue("UM_HMIPassValue", "PD_IEDValue", "123");
			dso.SetPropertyValue("UM_CommPassValue", "PD_IEDValue", "45");
			List<string> events = new List<string>();

			string[] passwords = Load(dso, events);

			Assert.Equal(new[] { "HMI_pass=123=HMI Password", "commpass=45=Communication Password" }, passwords);
			Assert.Equal(new[] { "0 Start", "50 InProgress", "100 Finished" }, events);
		}

		[Fact]
		public void LoadGives1WhereTableOrValueIsMissing()
		{
			// noTable has only the default table, while noValue has the table but lacks
			// UM_CommPassValue.
			DataStructureObject noTable = new DataStructureObject(DataStructureObjectType.Unknown);
			DataStructureObject noValue = new DataStructureObject(DataStructureObjectType.Unknown);
			noValue.CreatePropertyTable("PD_IEDValue");
			noValue.SetPropertyValue("UM_HMIPassValue", "PD_IEDValue", "123");
			string[] defaults = { "HMI_pass=1=HMI Password", "commpass=1=Communication Password" };

			Assert.Equal(defaults, Load(noTable, new List<string>()));
			// Each missing value falls back to "1" on its own, so the HMI value stored as "123" is
			// still loaded.
			Assert.Equal(new[] { "HMI_pass=123=HMI Password", defaults[1] }, Load(noValue, new List<string>()));
		}
	}
}
