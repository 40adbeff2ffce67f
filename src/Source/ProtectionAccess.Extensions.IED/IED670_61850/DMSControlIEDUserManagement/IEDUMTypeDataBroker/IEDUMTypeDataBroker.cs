/*
 * Reports fixed limits and factory defaults for this device type's user management: no user
 * policy, one flat group, and decimal-only passwords of one to three characters.
 * GenerateFactorySettings is the only member that changes anything, creating both passwords
 * through the factory passed in. The factory master name and password throw when read.
 */
using System;

using DRAVEVIO.PCM.PCMInterfaces;
using DRAVEVIO.PCM.PCMInterfaces.Tools.IEDUM;

using PCMB = DRAVEVIO.PCM.Tools.IEDUM.BusinessObjects;

namespace IEDUMDispathcerAvanti
{
	public class IEDUMTypeDataBroker : IIEDUMTypeDataBroker
	{
		#region IIEDUMTypeDataBroker Members
		
		public int BindingMaxAmount
		{
			get{return 2;}
		}
		public String FactoryMasterPassword
		{
			get
			{
				throw new Exception("The method or operation is not implemented.");
			}
		}
        public String FactoryMasterUserName
		{
			get
			{
				throw new Exception("The method or operation is not implemented.");
			}
		}
		public bool FactorySettingsRegenerateable
		{
			get
			{
				return false;
			}
		}
		public bool FixedGroups
		{
			get
			{
				return true;
			}
		}
		public bool FixedIEDFunctions
		{
			get
			{
				return true;
			}
		}
		/// <summary>
		/// Both passwords get the same default value and are then set again through
		/// ChangeSecuredPassword by case-insensitive name. These names must match the ones
		/// SaveIEDUMObjects in the dispatcher looks for, or the passwords are never written to the
		/// device.
		/// </summary>
		public void GenerateFactorySettings(PCMB.IEDUMObjectFactory factory)
		{
			PCMB.IEDUMObjects Objs=factory.IEDUMObjects;

			Objs.UserManagementEnabled=false;
			factory.CreateSecuredPassword("001", "HMI Password", "HMI_pass");
			factory.CreateSecuredPassword("001", "Communication Password", "commpass");

			foreach (PCMB.Password p in Objs.Passwords) 
			{
				if(string.Compare(p.Name,"HMI_pass",true)==0)
				{
					factory.ChangeSecuredPassword(p,"001");
				} 
					//comm_pass
				else if(string.Compare(p.Name, "commpass", true) == 0) 
				{
					factory.ChangeSecuredPassword(p,"001");
				}

			}
		}
		public int GroupDescriptionMaxLength
		{
			get
			{
				return 30;
			}
		}
		public int GroupNameMaxLength
		{
			get
			{
				return 30;
			}
		}
		public int GroupNameMinLength
		{
			get
			{
				return 1;
			}
		}
		public bool GroupsHierarchical
		{
			get
			{
				return false;
			}
		}
		public int GroupsMaxAmount
		{
			get
			{
				return 1;
			}
		}
		/// <summary>
		/// False, consistent with the dispatcher loading passwords from stored properties instead
		/// of the device.
		/// </summary>
		public bool IEDUMObjectsReadableFromIED
		{
			get
			{
				return false;
			}
		}
		public void Initialize(IPCMNavigatorStructureObject selectedObject)
		{
		}
		/// <summary>
		/// Decimal characters and a length of 1 to 3 bound every password value that the dispatcher
		/// writes to the device.
		/// </summary>
		public PCMB.AllowedCharacters PasswordAllowedCharacters
		{
			get
			{
				return PCMB.AllowedCharacters.Decimal;
			}
		}
		public int PasswordMaxLength
		{
			get
			{
				return 3;
			}
		}
		public int PasswordMinLength
		{
			get
			{
				return 1;
			}
		}
		public bool PolicyEnabled
		{
			get
			{
				return false;
			}
		}
		public bool PolicyEnforcedAlways
		{
			get
			{
				return false;
			}
		}
		public bool PrivilegeDefinitionsEditable
		{
			get
			{
				return false;
			}
		}
		public bool PrivilegeReadInUse
		{
			get
			{
				return false;
			}
		}
		public bool PrivilegeViewInUse
		{
			get
			{
				return false;
			}
		}
		public bool PrivilegeWriteInUse
		{
			get
			{
				return false;
			}
		}
		public bool UserFullNameInUse
		{
			get
			{
				return false;
			}
		}
		public int UserFullNameMaxLength
		{
			get
			{
				return 30;
			}
		}
		public int UserFullNameMinLength
		{
			get
			{
				return 1;
			}
		}
		public UserManagementPolicy UserManagementPolicyDefinition
		{
			get
			{
				return UserManagementPolicy.None;
			}
		}
		public int UserNameMaxLength
		{
			get
			{
				return 30;
			}
		}
		public int UserNameMinLength
		{
			get
			{
				return 1;
			}
		}
		public int UsersMaxAmount
		{
			get
			{
				return 256;
			}
		}
		#endregion
	}
}
