// Stand-in for the DRAVEVIO PCM host: the stored data of a navigator object, in named property tables.
using System;
using System.Collections.Generic;

namespace DRAVEVIO.PCM.Data
{
	/// <summary>
	/// The stored data of a navigator object: its type and its property tables.
	/// </summary>
	public class DataStructureObject
	{
		/// <summary>Name of the table that the one-argument members use.</summary>
		public const string DefaultTable = "Default";

		private Dictionary<string, Dictionary<string, object>> tables = new Dictionary<string, Dictionary<string, object>>();

		/// <summary>
		/// Construction, with an empty default table.
		/// </summary>
		public DataStructureObject(EnumTypes.DataStructureObjectType type)
		{
			this.DataStructureObjectType = type;
			CreatePropertyTable(DefaultTable);
		}

		/// <summary>Type of the object.</summary>
		public EnumTypes.DataStructureObjectType DataStructureObjectType { get; }

		/// <summary>Whether the table exists.</summary>
		public bool HasPropertyTable(string table)
		{
			return tables.ContainsKey(table);
		}

		/// <summary>Creates an empty table.</summary>
		public void CreatePropertyTable(string table)
		{
			tables[table] = new Dictionary<string, object>();
		}

		/// <summary>Creates a property without value in the table.</summary>
		public void CreatePropertySpec(PropertySpec spec, string table)
		{
			tables[table][spec.Name] = null;
		}

		/// <summary>Whether the table holds the property.</summary>
		public bool HasProperty(string name, string table)
		{
			return HasPropertyTable(table) && tables[table].ContainsKey(name);
		}

		/// <summary>Whether the default table holds the property.</summary>
		public bool HasProperty(string name)
		{
			return HasProperty(name, DefaultTable);
		}

		/// <summary>Value of the property in the table.</summary>
		public object GetPropertyValue(string name, string table)
		{
			return tables[table][name];
		}

		/// <summary>Value of the property in the default table.</summary>
		public object GetPropertyValue(string name)
		{
			return GetPropertyValue(name, DefaultTable);
		}

		/// <summary>Sets the value of the property in the table.</summary>
		public void SetPropertyValue(string name, string table, object value)
		{
			tables[table][name] = value;
		}
	}

	/// <summary>
	/// Name and type of a property.
	/// </summary>
	public class PropertySpec
	{
		/// <summary>
		/// Construction
		/// </summary>
		public PropertySpec(string name, Type type)
		{
			this.Name = name;
			this.Type = type;
		}

		/// <summary>Name of the property.</summary>
		public string Name { get; }

		/// <summary>Type of the property's value.</summary>
		public Type Type { get; }
	}
}

namespace DRAVEVIO.PCM.Data.EnumTypes
{
	/// <summary>
	/// Type of a navigator object's data.
	/// </summary>
	public enum DataStructureObjectType
	{
		Unknown,
		CommunicationLink
	}
}
