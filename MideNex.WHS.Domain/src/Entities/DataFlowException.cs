/*
 * Exception that carries an optional numeric error code; when no code is passed, ErrorCode stays
 * null.
 */
using System;

namespace MideNex.WHS.Domain.Entities
{
	public class DataFlowException : Exception
	{
		public readonly int? ErrorCode;
		
		public DataFlowException(int? errorCode = null)
		{
			this.ErrorCode = errorCode;
		}
	}
}
