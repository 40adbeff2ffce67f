// Stand-in for the DRAVEVIO PCM host's parameter communication, with an in-memory IED in place of the device.
using System.Collections.Generic;

using DRAVEVIO.PCM.PCMInterfaces;
using DRAVEVIO.PCM.PCMInterfaces.Communication;

namespace DRAVEVIO.PCM.Communication
{
	/// <summary>
	/// Answers a parameter job that has ended.
	/// </summary>
	public delegate void PCMParameterJobReadyEvent(ParameterJobStatus status, PCMParameterDescription[] description);

	/// <summary>
	/// Reports the status of a parameter job while it is tried.
	/// </summary>
	public delegate void PCMParameterJobStatusEvent(ParameterJobStatus status, PCMParameterDescription[] description, int count, int totalCount);

	/// <summary>
	/// Runs parameter jobs on the IED. Stand-in: the IED is the SPA parameters in IED, and no connection is opened.
	/// </summary>
	public class PCMCommunicationWrapper
	{
		/// <summary>The attached IED: its SPA parameters, address to value; null when no IED is attached.</summary>
		public static Dictionary<string, string> IED;

		/// <summary>Called when a job has ended.</summary>
		public PCMParameterJobReadyEvent PCMParameterJobReadyEventHandler { get; set; }

		/// <summary>Called with Disconnected when no IED answers.</summary>
		public PCMParameterJobStatusEvent PCMParameterJobStatusEventHandler { get; set; }

		/// <summary>How often a job is tried.</summary>
		public int RetryCount { get; set; }

		/// <summary>Delay between tries in milliseconds; the stand-in does not wait.</summary>
		public int RetryDelay { get; set; }

		/// <summary>Begins a session with the object's IED; the stand-in opens nothing.</summary>
		public void BeginSession(IPCMNavigatorStructureObject nso, string hostAddress, string application, string user)
		{
		}

		/// <summary>Reads the parameters' values from the IED.</summary>
		public void StartParameterReadJob(PCMParameterDescription[] descriptions, ParameterJobControl control)
		{
			RunJob(descriptions, false);
		}

		/// <summary>Writes the parameters' values to the IED.</summary>
		public void StartParameterWriteJob(PCMParameterDescription[] descriptions, ParameterJobControl control)
		{
			RunJob(descriptions, true);
		}

		private void RunJob(PCMParameterDescription[] descriptions, bool write)
		{
			if (IED == null)
			{
				PCMParameterJobStatusEventHandler(ParameterJobStatus.Disconnected, descriptions, RetryCount, RetryCount);
				return;
			}
			foreach (PCMParameterDescription d in descriptions)
			{
				if (!IED.ContainsKey(d.Address))
				{
					PCMParameterJobReadyEventHandler(ParameterJobStatus.Failed, descriptions);
					return;
				}
			}
			foreach (PCMParameterDescription d in descriptions)
			{
				if (write)
					IED[d.Address] = d.Value;
				else
					d.Value = IED[d.Address];
			}
			PCMParameterJobReadyEventHandler(ParameterJobStatus.Done, descriptions);
		}
	}
}
