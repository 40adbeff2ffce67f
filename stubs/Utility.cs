// Stand-in for the DRAVEVIO PCM host: its message categories, tool exception and output window.
using System;

using DRAVEVIO.PCM.Utility.Logging;

namespace DRAVEVIO.PCM.Utility.Logging
{
	/// <summary>
	/// Category of a message.
	/// </summary>
	public enum Category
	{
		Major,
		Information,
		Success
	}
}

namespace DRAVEVIO.PCM.Utility.Exceptions
{
	/// <summary>
	/// An error that a tool reports to the user.
	/// </summary>
	public class PCMToolException : Exception
	{
		/// <summary>
		/// Construction
		/// </summary>
		public PCMToolException(string message) : base(message)
		{
		}

		/// <summary>
		/// Construction with the message's category.
		/// </summary>
		public PCMToolException(string message, Category category) : base(message)
		{
		}
	}

	/// <summary>
	/// A message in the host's output; constructing it shows it.
	/// </summary>
	public class PCMToolMessage
	{
		/// <summary>
		/// Shows the message as "Category: message" on the console.
		/// </summary>
		public PCMToolMessage(string message, Category category)
		{
			Console.WriteLine(category + ": " + message);
		}
	}
}
