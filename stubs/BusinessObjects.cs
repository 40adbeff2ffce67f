// Stand-in for the DRAVEVIO PCM host: the business objects of its IED user-management tool.
using System.Collections.Generic;

namespace DRAVEVIO.PCM.Tools.IEDUM.BusinessObjects
{
	/// <summary>
	/// A password of an IED.
	/// </summary>
	public class Password
	{
		/// <summary>
		/// Construction
		/// </summary>
		public Password(string passwordValue, string description, string name)
		{
			this.PasswordValue = passwordValue;
			this.Description = description;
			this.Name = name;
		}

		/// <summary>Value of the password.</summary>
		public string PasswordValue { get; set; }

		/// <summary>Description shown to the user.</summary>
		public string Description { get; }

		/// <summary>Name of the password.</summary>
		public string Name { get; }
	}

	/// <summary>
	/// A collection of passwords.
	/// </summary>
	public class PasswordCollection : List<Password>
	{
		/// <summary>Adds the password.</summary>
		public void AddItem(Password password)
		{
			Add(password);
		}
	}

	/// <summary>
	/// The user-management objects of an IED.
	/// </summary>
	public class IEDUMObjects
	{
		/// <summary>Whether user management is enabled.</summary>
		public bool UserManagementEnabled { get; set; }

		/// <summary>The passwords.</summary>
		public PasswordCollection Passwords { get; } = new PasswordCollection();
	}

	/// <summary>
	/// Makes the user-management objects of an IED.
	/// </summary>
	public class IEDUMObjectFactory
	{
		/// <summary>The objects made.</summary>
		public IEDUMObjects IEDUMObjects { get; } = new IEDUMObjects();

		/// <summary>Creates a password in IEDUMObjects.</summary>
		public void CreateSecuredPassword(string passwordValue, string description, string name)
		{
			IEDUMObjects.Passwords.AddItem(new Password(passwordValue, description, name));
		}

		/// <summary>Sets the password's value.</summary>
		public void ChangeSecuredPassword(Password password, string passwordValue)
		{
			password.PasswordValue = passwordValue;
		}
	}

	/// <summary>
	/// Characters allowed in a password.
	/// </summary>
	public enum AllowedCharacters
	{
		Decimal
	}
}
