/*
 * Exception carrying a StoreError; when built without a message, it uses the error's name as the
 * message.
 */
using System;

namespace DraneTro.Purchasing
{
	public class StoreException : Exception
	{
		public StoreError error { get; private set; }

		public StoreException(StoreError error) : this(error, error.ToString())
		{
		}

		public StoreException(StoreError error, string message) : base(message)
		{
			this.error = error;
		}
	}
}
