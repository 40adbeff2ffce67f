/*
 * Moves two numeric passwords between a navigator object's stored property table and the device
 * that object represents. LoadIEDUMObjects only reads the cached values from the property table
 * and raises progress events. SaveIEDUMObjects first reads one device parameter to confirm the
 * device answers and matches the expected type. It then writes each password to the device and
 * caches the value only after that write reports success. Reads and writes go through one
 * communication wrapper whose callbacks hand each job's result back through shared volatile fields
 * and a ManualResetEvent that the calling thread waits on, so one job must finish before the next
 * starts on the same instance.
 */
using System;
using System.Text;
using System.ComponentModel;
using System.Threading;
using System.Resources;
using System.Reflection;

using DRAVEVIO.PCM.PCMInterfaces;
using DRAVEVIO.PCM.PCMInterfaces.Communication;
using DRAVEVIO.PCM.PCMInterfaces.Tools.IEDUM;

using PCMTIEDUM = DRAVEVIO.PCM.Tools.IEDUM.BusinessObjects;
using PCMEXEP = DRAVEVIO.PCM.Utility.Exceptions;

using PCMComm =DRAVEVIO.PCM.Communication;
using PCMD = DRAVEVIO.PCM.Data;

namespace IEDUMDispathcerAvanti
{
	public class IEDUMDispatcher:IIEDUMDispatcher
	{

		/// <summary>
		/// Created in the constructor with both job callbacks attached; the read and write helpers
		/// also create one if it is null.
		/// </summary>
		private PCMComm.PCMCommunicationWrapper communicationWrapper;
		/// <summary>
		/// Shared by all instances and used for every localized message and password display name
		/// in this class.
		/// </summary>
		private static ResourceManager resourceManager=new ResourceManager("IEDUMDispathcerAvanti.Dyn_IEDUMDispartcherAvanti", Assembly.GetExecutingAssembly());
		/// <summary>
		/// Localized timeout and failure texts are loaded once in the constructor and logged when a
		/// job times out or fails.
		/// </summary>
		private string timeOut="";
		private string communicationFailed="";


		/// <summary>
		/// Signaled by either callback when a job ends or disconnects; each helper resets it before
		/// starting a job and then blocks on it with a timeout.
		/// </summary>
		private ManualResetEvent mre;
		/// <summary>
		/// Written by the callback and read by the waiting thread after the event is signaled;
		/// volatile so the waiter sees what the callback stored.
		/// </summary>
		private volatile PCMParameterDescription[] jobDesc;
		private volatile ParameterJobStatus jobStatus;

		/// <summary>
		/// Construction
		/// </summary>
		public IEDUMDispatcher()
		{
			// Callbacks are attached before any job can start, so the first job's result already
			// reaches the wait handle.
			communicationWrapper=new PCMComm.PCMCommunicationWrapper();
			//set delegation
			this.communicationWrapper.PCMParameterJobReadyEventHandler=new PCMComm.PCMParameterJobReadyEvent(ParameterJobReadyEvent);
			this.communicationWrapper.PCMParameterJobStatusEventHandler=new PCMComm.PCMParameterJobStatusEvent(ParameterStatusEvent);

			// Starts unsignaled so the first wait blocks until a callback fires.
			this.mre=new ManualResetEvent(false);
			this.timeOut=resourceManager.GetString("timeout");
			this.communicationFailed=resourceManager.GetString("commFailed");
		}



		#region IIEDUMDispatcher members

		///<summary>
		///Data transmission status event.
		/// </summary> 
		public event DataTransmissionStatusEventHandler DataTransmissionStatusEvent;

		///<summary>
		///Loads the IEDUM objects from the stored password values of the selected object.
		///</summary>
		///<param name="selectedObject">Selected object</param>
		///<returns>IEDUM objects collection.</returns>
		public PCMTIEDUM.IEDUMObjects LoadIEDUMObjects(IPCMNavigatorStructureObject selectedObject)
		{
			PCMTIEDUM.IEDUMObjects objects=new PCMTIEDUM.IEDUMObjects();

			string um_section="PD_IEDValue";

			// Always reported as disabled; only the two passwords are loaded.
			objects.UserManagementEnabled=false;
			PCMTIEDUM.Password HMIPass,commPass;

			// When the table, the property or its value is missing, each password falls back to
			// the value "1" rather than failing.
			if(selectedObject.Dso.HasPropertyTable(um_section))
			{
				if(selectedObject.Dso.HasProperty("UM_HMIPassValue",um_section) && selectedObject.Dso.GetPropertyValue("UM_HMIPassValue",um_section)!=null)
				{
					HMIPass=new PCMTIEDUM.Password(selectedObject.Dso.GetPropertyValue("UM_HMIPassValue",um_section).ToString(),resourceManager.GetString("hmiPass"),"HMI_pass");
				}
				else
				{
					HMIPass=new PCMTIEDUM.Password("1",resourceManager.GetString("hmiPass"),"HMI_pass");
				}

				if(selectedObject.Dso.HasProperty("UM_CommPassValue",um_section) && selectedObject.Dso.GetPropertyValue("UM_CommPassValue",um_section)!=null)
				{
					commPass=new PCMTIEDUM.Password(selectedObject.Dso.GetPropertyValue("UM_CommPassValue",um_section).ToString(),resourceManager.GetString("hmiCommPass"),"commpass");
				}
				else
				{
					commPass=new PCMTIEDUM.Password("1",resourceManager.GetString("hmiCommPass"),"commpass");
				}
			}
			else
			{
				HMIPass=new PCMTIEDUM.Password("1",resourceManager.GetString("hmiPass"),"HMI_pass");
				commPass=new PCMTIEDUM.Password("1",resourceManager.GetString("hmiCommPass"),"commpass");
			}
			// Progress is reported in three fixed steps, 0, 50 and 100, around adding the two
			// passwords; the event is invoked directly, so a subscriber must be attached before
			// calling.
			DataTransmissionStatusEvent(new DataTransmissionStatusEventArgs(0,DataTransmissionStatus.Start));
			objects.Passwords.AddItem(HMIPass);
			DataTransmissionStatusEvent(new DataTransmissionStatusEventArgs(50,DataTransmissionStatus.InProgress));
			objects.Passwords.AddItem(commPass);
			DataTransmissionStatusEvent(new DataTransmissionStatusEventArgs(100,DataTransmissionStatus.Finished));
			return objects;
		}
		///<summary>
		///Saves protocol objects to terminal
		///</summary>
		///<param name="objects">UserManagement objects collection</param>
		public void SaveIEDUMObjects(IPCMNavigatorStructureObject selectedObject,PCMTIEDUM.IEDUMObjects objects)
		{
			bool Ok=false,HMIPassOk=false,CommPassOk=false;

			string[] reference;
			string um_section="PD_IEDValue";

			// One parameter is read with five tries as a reachability and type check; a false
			// result means timeout, disconnect or failure, and the save stops before anything is
			// written.
			Ok=this.ReadIEDParameters(selectedObject,new string[]{"F"},out reference,5);
            if (!Ok)
            {
                throw new PCMEXEP.PCMToolException(resourceManager.GetString("deviceOffline"), DRAVEVIO.PCM.Utility.Logging.Category.Major);
            }
			// The reply must contain the substring checked here; a null reply or one without it
			// logs the mismatch and aborts with a type-mismatch exception.
			if (!(reference[0]!=null && reference[0].IndexOf("610")>=0))
			{
				// Logging the mismatch is best effort; any exception while building the message is
				// ignored so the exception below is still thrown.
				try
				{
					new PCMEXEP.PCMToolMessage(reference[0] + " does not match with " +selectedObject.Dso.GetPropertyValue("IEDType"), DRAVEVIO.PCM.Utility.Logging.Category.Information);
				}
				catch
				{

				}
				throw new PCMEXEP.PCMToolException(resourceManager.GetString("iedtypeNoMatch"));
			}

			// The table must exist before property specs can be created in it below.
			if(!selectedObject.Dso.HasPropertyTable(um_section))
				selectedObject.Dso.CreatePropertyTable(um_section);

			// Passwords are matched by name ignoring case and any other name is skipped. A write
			// that throws leaves its flag false and becomes the failure exception. If the second
			// password fails, the first one is already written to both the device and the cache.
			foreach (PCMTIEDUM.Password p in objects.Passwords) 
			{
				//hmiPass
				if(string.Compare(p.Name,"HMI_pass",true)==0)
				{
					//check HMI cache
					if(!selectedObject.Dso.HasProperty("UM_HMIPassValue",um_section) )
						selectedObject.Dso.CreatePropertySpec(new DRAVEVIO.PCM.Data.PropertySpec("UM_HMIPassValue", typeof(string)) , um_section);

					//set device HMI Pass.
					try
					{
						HMIPassOk=this.WriteIEDParameters(selectedObject,new string[] {"000V162"}, new string[]{p.PasswordValue}, 5);
					}
					catch
					{
					}

					if(HMIPassOk)
						selectedObject.Dso.SetPropertyValue("UM_HMIPassValue", um_section, p.PasswordValue);
					else
						throw new PCMEXEP.PCMToolException(resourceManager.GetString("hmiSetFailed"), DRAVEVIO.PCM.Utility.Logging.Category.Major);
				}
					//comm_pass
				else if(string.Compare(p.Name,"commpass",true)==0)
				{
					//check comm cache
					if(!selectedObject.Dso.HasProperty("UM_CommPassValue",um_section) )
						selectedObject.Dso.CreatePropertySpec(new DRAVEVIO.PCM.Data.PropertySpec("UM_CommPassValue", typeof(string)) , um_section);

					//set device hmi comm pass.
					try
					{
						CommPassOk= this.WriteIEDParameters(selectedObject,new string[] {"000V163"}, new string[]{p.PasswordValue}, 5);
					}
					catch
					{
					}
					if(CommPassOk)
						selectedObject.Dso.SetPropertyValue("UM_CommPassValue", um_section, p.PasswordValue);
					else
						throw new PCMEXEP.PCMToolException(resourceManager.GetString("commPassSetFailed"), DRAVEVIO.PCM.Utility.Logging.Category.Major);
				}
			}

			// Reached only when every matching password was written and cached.
			new PCMEXEP.PCMToolMessage(resourceManager.GetString("passwordWritingSucceeded"), DRAVEVIO.PCM.Utility.Logging.Category.Success);
		}


		#endregion

		#region communication wrapper

		
		/// <summary>
		/// Read IED parameters
		/// </summary>
		/// <param name="nso">NavigatorData of the IED.</param>
		/// <param name="SPAAddress">SPAAddress of the parameters.</param>
		/// <param name="SPAValue">Values of the parameters.</param>
		/// <param name="tryCount">Try count of the job. If the connection failed, it will retry auto. The value range is [1,).</param>
		/// <returns>Result, true Done, false Failed.</returns>
		private bool ReadIEDParameters(IPCMNavigatorStructureObject nso, string[] SPAAddress, out string[] SPAValue,	int tryCount)
		{

			// The output is sized to the address list up front; entries stay null unless the job
			// completes with Done.
			SPAValue = new string[SPAAddress.Length];
			PCMParameterDescription[] desc = new PCMParameterDescription[SPAAddress.Length];
			if (this.communicationWrapper == null)
				this.communicationWrapper = new PCMComm.PCMCommunicationWrapper();

			this.communicationWrapper.BeginSession(nso, "127.0.0.1", "IEDUMDispatcher", "xx");

			// If the connection type cannot be determined, the link is treated as not dialup.
			bool isVLDialup=false;
			try
			{
				isVLDialup=this.IsParentVLDialup(nso);
			}
			catch
			{
			}
			for (int i = 0; i < SPAAddress.Length; i++)
				desc[i] = new PCMParameterDescription(SPAAddress[i]);
			// Reset before the job starts so a signal left from an earlier job does not end this
			// wait at once.
			mre.Reset();

			// Ordinary links retry tryCount times 3 s apart and wait 3000*tryCount+3000 ms
			// (tryCount 5 gives 18000 ms). Dialup links use 9 retries 10 s apart and a fixed 90000
			// ms wait.
			communicationWrapper.RetryCount=tryCount;
			communicationWrapper.RetryDelay=3000;
         
			if (isVLDialup)
			{
				communicationWrapper.RetryCount=9;
				communicationWrapper.RetryDelay=10000;
			}

			communicationWrapper.StartParameterReadJob(desc, ParameterJobControl.IgnoreWarnings);
			bool ok=false;
			if (isVLDialup)
			{
                ok = mre.WaitOne(90000, false);
			}
			else
				ok = mre.WaitOne(3000*tryCount+3000, false);

			// Retry settings drop back to 1 after every job, whatever its result.
			communicationWrapper.RetryCount=1;
			communicationWrapper.RetryDelay=1;

			if (ok)
			{
			
				// Only Done yields values, copied by index from the callback's descriptions and
				// trimmed; every other status logs the failure text and returns false.
				switch (this.jobStatus)
				{
					case ParameterJobStatus.Disconnected:
						new PCMEXEP.PCMToolMessage(communicationFailed, DRAVEVIO.PCM.Utility.Logging.Category.Information);
						return false;
					case ParameterJobStatus.Done:
						for (int i = 0; i < SPAValue.Length; i++)
							SPAValue[i] = jobDesc[i].Value.ToString().Trim();
						break;
					case ParameterJobStatus.Failed:
						new PCMEXEP.PCMToolMessage(communicationFailed, DRAVEVIO.PCM.Utility.Logging.Category.Information);
						return false;
					default:
						new PCMEXEP.PCMToolMessage(communicationFailed, DRAVEVIO.PCM.Utility.Logging.Category.Information);
						return false;
				}
			} 
			else 
			{	//not ok - timed out
				new PCMEXEP.PCMToolMessage(timeOut, DRAVEVIO.PCM.Utility.Logging.Category.Information);
				return false;
            }
			
			return true;
				
			} //ReadIEDParameters

		
		/// <summary>
		/// Write IED parameters.
		/// </summary>
		/// <param name="nso">RNA of the IED.</param>
		/// <param name="SPAAddress">SPAAddress of the IED.</param>
		/// <param name="WriteValues">Values of the IED.</param>
		/// <param name="tryCount">Try count of the job. If the connection failed, it will retry auto. The value range is [1,).</param>
		/// <returns>Result, true Done, false Failed.</returns>
		private bool WriteIEDParameters(IPCMNavigatorStructureObject nso, string[] SPAAddress, string[] WriteValues,int tryCount)
		{
			if (SPAAddress.Length != WriteValues.Length)
				new PCMEXEP.PCMToolMessage("Invalid values in parameter write.", DRAVEVIO.PCM.Utility.Logging.Category.Information);
			PCMParameterDescription[] desc = new PCMParameterDescription[SPAAddress.Length];

			if (this.communicationWrapper == null)
				this.communicationWrapper = new PCMComm.PCMCommunicationWrapper();
			this.communicationWrapper.BeginSession(nso, "127.0.0.1", "IEDUMDispatcher", "xx");
			for (int i = 0; i < SPAAddress.Length; i++)
				desc[i] = new PCMParameterDescription(SPAAddress[i], WriteValues[i]);

			// Reset before the job for the same reason as in the read helper.
			mre.Reset();

			bool isVLDialup=false;
			try
			{
				isVLDialup=this.IsParentVLDialup(nso);
			}
			catch
			{
			}

			// Same retry and wait timing as the read helper.
			communicationWrapper.RetryCount=tryCount;
			communicationWrapper.RetryDelay=3000;
         
			if (isVLDialup)
			{
				communicationWrapper.RetryCount=9;
				communicationWrapper.RetryDelay=10000;
			}

			communicationWrapper.StartParameterWriteJob(desc, ParameterJobControl.IgnoreWarnings);
			bool ok=false;
			if (isVLDialup)
			{
				ok = mre.WaitOne(90000, false);
			}
			else
				ok = mre.WaitOne(3000*tryCount+3000, false);
		
			communicationWrapper.RetryCount=1;
			communicationWrapper.RetryDelay=1;
			if(ok)
			{
				// Only Done counts as success; a disconnect or any other status returns false
				// after logging.
				switch (this.jobStatus)
				{
					case ParameterJobStatus.Done:
						break;
					case ParameterJobStatus.Disconnected:
						new PCMEXEP.PCMToolMessage(communicationFailed, DRAVEVIO.PCM.Utility.Logging.Category.Information);
						return false;
					default:
						new PCMEXEP.PCMToolMessage(communicationFailed, DRAVEVIO.PCM.Utility.Logging.Category.Information);
						return false;
				}
			}
			else 
			{	//not ok - timed out
				new PCMEXEP.PCMToolMessage(timeOut, DRAVEVIO.PCM.Utility.Logging.Category.Information);
                return false;
            }
			return true;
		
			} //WriteIEDParameters

		/// <summary>
		/// The event is generated when a parameter communication job has ready.
		/// </summary>
		/// <param name="status">The status of the job.</param>
		/// <param name="description">The parameters of the job.</param>
		private void ParameterJobReadyEvent(ParameterJobStatus status, PCMParameterDescription[] description)
		{
			// Disconnected is ignored here because the status callback reports it; any other final
			// status is stored and the waiter released.
			if (status != ParameterJobStatus.Disconnected)
			{
				this.jobStatus = status;
				this.jobDesc = description;
				mre.Set();
			}
		} //ParameterJobReadyEvent

		/// <summary>
		/// The event is generated when a parameter communication job has warning of disconnected.
		/// </summary>
		/// <param name="status">The status of the job.</param>
		/// <param name="description">The parameters of the job.</param>
		/// <param name="count">The current count of the job's tryCount.</param>
		/// <param name="totalCount">The total tryCount of the job.</param>
		private void ParameterStatusEvent(ParameterJobStatus status, PCMParameterDescription[] description, int count, int totalCount)
		{
			// Acts only on Disconnected, so the wait ends as soon as a disconnect is reported
			// instead of running to the timeout.
			if(status == ParameterJobStatus.Disconnected)
			{
				this.jobStatus = status;
				this.jobDesc = description;
				mre.Set();
			}
		} //ParameterStatusEvent

		#endregion

		#region help method

		//it is for check when communication via vl in dialup connection,the IED is offline/
		private bool IsParentVLDialup(IPCMNavigatorStructureObject selectedNso)
		{
			// Walks up from the object itself to the nearest CommunicationLink. A null parent, an
			// Unknown type or any exception during the walk means no link is found, and the method
			// returns false.
			IPCMNavigatorStructureObject vlNav=selectedNso;

			try
			{
				while(vlNav.Dso.DataStructureObjectType!=PCMD.EnumTypes.DataStructureObjectType.CommunicationLink)
				{
					vlNav=vlNav.GetParent();
					if(vlNav==null || vlNav.Dso.DataStructureObjectType==PCMD.EnumTypes.DataStructureObjectType.Unknown )
					{
						vlNav=null;
						break;
					}
				}
			}
			catch
			{
				vlNav=null;
			}
			if(vlNav!=null && vlNav.Dso!=null)
			{
				if(vlNav.Dso.DataStructureObjectType==PCMD.EnumTypes.DataStructureObjectType.CommunicationLink 
					&& vlNav.Dso.HasProperty("ConnectionType"))
				{
					// True only when the link has a ConnectionType equal to VLDialup; the value is
					// cast directly, so it must hold that enum type.
					if((DRAVEVIO.PCM.PCMInterfaces.Connection)vlNav.Dso.GetPropertyValue("ConnectionType")==DRAVEVIO.PCM.PCMInterfaces.Connection.VLDialup)
						return true;
				}
			}
			return false;
		}
	
		#endregion

	}
}
