// Example: does the part of the DRAVEVIO PCM host's user-management tool, here a stand-in for it:
// builds a communication link with one IED under it, attaches the stand-in IED, and runs the plug-in's jobs.
using System;
using System.Collections.Generic;

using DRAVEVIO.PCM.Communication;
using DRAVEVIO.PCM.Data;
using DRAVEVIO.PCM.Data.EnumTypes;
using DRAVEVIO.PCM.PCMInterfaces;
using DRAVEVIO.PCM.Tools.IEDUM.BusinessObjects;
using DRAVEVIO.PCM.Utility.Exceptions;
using IEDUMDispathcerAvanti;

namespace IEDUMDispathcerAvanti.Example
{
	public class Program
	{
		/// <summary>
		/// Saves the HMI and communication passwords to an IED whose type designation is the first argument.
		/// </summary>
		public static int Main(string[] args)
		{
			// Fewer than three arguments prints the usage and returns 2. The program returns 1
			// when a PCMToolException is caught and 0 on success. The fourth argument is optional.
			if (args.Length < 3)
			{
				Console.WriteLine("usage: dotnet run --project example -- IEDTYPE HMIPASSWORD COMMPASSWORD [VLDialup]");
				return 2;
			}
			DataStructureObject link = new DataStructureObject(DataStructureObjectType.CommunicationLink);
			// ConnectionType is stored in the link's default table. Only a fourth argument of
			// exactly "VLDialup" selects VLDialup; a missing or different fourth argument gives
			// Direct.
			link.SetPropertyValue("ConnectionType", DataStructureObject.DefaultTable, args.Length > 3 && args[3] == "VLDialup" ? Connection.VLDialup : Connection.Direct);
			DataStructureObject iedData = new DataStructureObject(DataStructureObjectType.Unknown);
			iedData.SetPropertyValue("IEDType", DataStructureObject.DefaultTable, "REF610");
			// The IED object's parent is the link object, and the link has no parent, so GetParent
			// walks from the IED up to the link.
			IPCMNavigatorStructureObject ied = new PCMNavigatorStructureObject(iedData, new PCMNavigatorStructureObject(link, null));
			// PCMCommunicationWrapper.IED is static, so every wrapper reads and writes this one
			// dictionary. "F" holds the type from the first argument. The save tests expect the
			// HMI password at 000V162 and the communication password at 000V163; here both start
			// at "1".
			PCMCommunicationWrapper.IED = new Dictionary<string, string> { { "F", args[0] }, { "000V162", "1" }, { "000V163", "1" } };

			IEDUMTypeDataBroker broker = new IEDUMTypeDataBroker();
			broker.Initialize(ied);
			Console.WriteLine("Password rules: " + broker.PasswordAllowedCharacters + ", " + broker.PasswordMinLength + " to " + broker.PasswordMaxLength + " characters");
			IEDUMObjectFactory factory = new IEDUMObjectFactory();
			// The broker tests expect this to add HMI_pass and commpass, both at "001", and to
			// leave user management off.
			broker.GenerateFactorySettings(factory);
			Print("Factory settings", factory.IEDUMObjects);

			IEDUMDispatcher dispatcher = new IEDUMDispatcher();
			// The load tests expect each load to report three events: 0 Start, 50 InProgress and
			// 100 Finished.
			dispatcher.DataTransmissionStatusEvent += e => Console.WriteLine("  " + e.Progress + "% " + e.Status);
			try
			{
				IEDUMObjects objects = dispatcher.LoadIEDUMObjects(ied);
				Print("Loaded", objects);
				// Every password not named HMI_pass, commpass included, gets the third argument.
				foreach (Password p in objects.Passwords)
					p.PasswordValue = p.Name == "HMI_pass" ? args[1] : args[2];
				// When a step fails, this throws a PCMToolException whose message names the failed
				// step; the catch below prints it.
				dispatcher.SaveIEDUMObjects(ied, objects);
				Console.WriteLine("IED parameters:");
				foreach (KeyValuePair<string, string> parameter in PCMCommunicationWrapper.IED)
					Console.WriteLine("  " + parameter.Key + " = " + parameter.Value);
				// The save tests expect this second load to return the values just saved.
				Print("Loaded again", dispatcher.LoadIEDUMObjects(ied));
			}
			catch (PCMToolException e)
			{
				Console.WriteLine("Error: " + e.Message);
				return 1;
			}
			return 0;
		}

		private static void Print(string title, IEDUMObjects objects)
		{
			Console.WriteLine(title + " (user management " + (objects.UserManagementEnabled ? "on" : "off") + "):");
			foreach (Password p in objects.Passwords)
				Console.WriteLine("  " + p.Name + " (" + p.Description + ") = " + p.PasswordValue);
		}
	}
}
