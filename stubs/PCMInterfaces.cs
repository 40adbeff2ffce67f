// Stand-in for the DRAVEVIO PCM host: its navigator, parameter communication and IED user-management interfaces.
using System;

using DRAVEVIO.PCM.Data;
using DRAVEVIO.PCM.PCMInterfaces.Communication;
using DRAVEVIO.PCM.Tools.IEDUM.BusinessObjects;

namespace DRAVEVIO.PCM.PCMInterfaces
{
	/// <summary>
	/// An object of the host's navigator: its data and its parent.
	/// </summary>
	public interface IPCMNavigatorStructureObject
	{
		/// <summary>The object's stored data.</summary>
		DataStructureObject Dso { get; }
		/// <summary>The parent navigator object, null at the top.</summary>
		IPCMNavigatorStructureObject GetParent();
	}

	/// <summary>
	/// A navigator object as the host hands it in.
	/// </summary>
	public class PCMNavigatorStructureObject : IPCMNavigatorStructureObject
	{
		private IPCMNavigatorStructureObject parent;

		/// <summary>
		/// Construction
		/// </summary>
		public PCMNavigatorStructureObject(DataStructureObject dso, IPCMNavigatorStructureObject parent)
		{
			this.Dso = dso;
			this.parent = parent;
		}

		/// <summary>The object's stored data.</summary>
		public DataStructureObject Dso { get; }

		/// <summary>The parent navigator object, null at the top.</summary>
		public IPCMNavigatorStructureObject GetParent()
		{
			return parent;
		}
	}

	/// <summary>
	/// Connection type of a communication link.
	/// </summary>
	public enum Connection
	{
		Direct,
		VLDialup
	}
}

namespace DRAVEVIO.PCM.PCMInterfaces.Communication
{
	/// <summary>
	/// One parameter of a parameter job: its SPA address and value.
	/// </summary>
	public class PCMParameterDescription
	{
		/// <summary>Describes a parameter to read.</summary>
		public PCMParameterDescription(string address)
		{
			this.Address = address;
		}

		/// <summary>Describes a parameter to write with its value.</summary>
		public PCMParameterDescription(string address, string value)
		{
			this.Address = address;
			this.Value = value;
		}

		/// <summary>SPA address of the parameter.</summary>
		public string Address { get; }

		/// <summary>Value of the parameter.</summary>
		public string Value { get; set; }
	}

	/// <summary>
	/// Status of a parameter job.
	/// </summary>
	public enum ParameterJobStatus
	{
		Done,
		Failed,
		Disconnected
	}

	/// <summary>
	/// Control flags of a parameter job.
	/// </summary>
	public enum ParameterJobControl
	{
		IgnoreWarnings
	}
}

namespace DRAVEVIO.PCM.PCMInterfaces.Tools.IEDUM
{
	/// <summary>
	/// The user-management rules of an IED type, asked by the host's user-management tool.
	/// </summary>
	public interface IIEDUMTypeDataBroker
	{
		/// <summary>Maximum amount of bindings.</summary>
		int BindingMaxAmount { get; }
		/// <summary>Password of the factory master user.</summary>
		String FactoryMasterPassword { get; }
		/// <summary>Name of the factory master user.</summary>
		String FactoryMasterUserName { get; }
		/// <summary>Whether the factory settings can be made again.</summary>
		bool FactorySettingsRegenerateable { get; }
		/// <summary>Whether the groups are fixed.</summary>
		bool FixedGroups { get; }
		/// <summary>Whether the IED functions are fixed.</summary>
		bool FixedIEDFunctions { get; }
		/// <summary>Makes the factory settings with the factory.</summary>
		void GenerateFactorySettings(IEDUMObjectFactory factory);
		/// <summary>Maximum length of a group description.</summary>
		int GroupDescriptionMaxLength { get; }
		/// <summary>Maximum length of a group name.</summary>
		int GroupNameMaxLength { get; }
		/// <summary>Minimum length of a group name.</summary>
		int GroupNameMinLength { get; }
		/// <summary>Whether groups can hold groups.</summary>
		bool GroupsHierarchical { get; }
		/// <summary>Maximum amount of groups.</summary>
		int GroupsMaxAmount { get; }
		/// <summary>Whether the objects can be read from the IED.</summary>
		bool IEDUMObjectsReadableFromIED { get; }
		/// <summary>Sets up the broker for the selected object.</summary>
		void Initialize(IPCMNavigatorStructureObject selectedObject);
		/// <summary>Characters allowed in a password.</summary>
		AllowedCharacters PasswordAllowedCharacters { get; }
		/// <summary>Maximum length of a password.</summary>
		int PasswordMaxLength { get; }
		/// <summary>Minimum length of a password.</summary>
		int PasswordMinLength { get; }
		/// <summary>Whether a policy is enabled.</summary>
		bool PolicyEnabled { get; }
		/// <summary>Whether the policy is always enforced.</summary>
		bool PolicyEnforcedAlways { get; }
		/// <summary>Whether privilege definitions can be edited.</summary>
		bool PrivilegeDefinitionsEditable { get; }
		/// <summary>Whether the read privilege is used.</summary>
		bool PrivilegeReadInUse { get; }
		/// <summary>Whether the view privilege is used.</summary>
		bool PrivilegeViewInUse { get; }
		/// <summary>Whether the write privilege is used.</summary>
		bool PrivilegeWriteInUse { get; }
		/// <summary>Whether users have a full name.</summary>
		bool UserFullNameInUse { get; }
		/// <summary>Maximum length of a full name.</summary>
		int UserFullNameMaxLength { get; }
		/// <summary>Minimum length of a full name.</summary>
		int UserFullNameMinLength { get; }
		/// <summary>The user-management policy.</summary>
		UserManagementPolicy UserManagementPolicyDefinition { get; }
		/// <summary>Maximum length of a user name.</summary>
		int UserNameMaxLength { get; }
		/// <summary>Minimum length of a user name.</summary>
		int UserNameMinLength { get; }
		/// <summary>Maximum amount of users.</summary>
		int UsersMaxAmount { get; }
	}

	/// <summary>
	/// Loads and saves the user-management objects of an IED for the host's user-management tool.
	/// </summary>
	public interface IIEDUMDispatcher
	{
		/// <summary>Data transmission status event.</summary>
		event DataTransmissionStatusEventHandler DataTransmissionStatusEvent;
		/// <summary>Loads the IEDUM objects of the selected object.</summary>
		IEDUMObjects LoadIEDUMObjects(IPCMNavigatorStructureObject selectedObject);
		/// <summary>Saves the IEDUM objects to the selected object's IED.</summary>
		void SaveIEDUMObjects(IPCMNavigatorStructureObject selectedObject, IEDUMObjects objects);
	}

	/// <summary>
	/// Handles a data transmission status event.
	/// </summary>
	public delegate void DataTransmissionStatusEventHandler(DataTransmissionStatusEventArgs e);

	/// <summary>
	/// Progress and status of a data transmission.
	/// </summary>
	public class DataTransmissionStatusEventArgs : EventArgs
	{
		/// <summary>
		/// Construction
		/// </summary>
		public DataTransmissionStatusEventArgs(int progress, DataTransmissionStatus status)
		{
			this.Progress = progress;
			this.Status = status;
		}

		/// <summary>Progress in percent.</summary>
		public int Progress { get; }

		/// <summary>Status of the transmission.</summary>
		public DataTransmissionStatus Status { get; }
	}

	/// <summary>
	/// Status of a data transmission.
	/// </summary>
	public enum DataTransmissionStatus
	{
		Start,
		InProgress,
		Finished
	}

	/// <summary>
	/// User-management policy of an IED type.
	/// </summary>
	public enum UserManagementPolicy
	{
		None
	}
}
