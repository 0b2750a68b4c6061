/*
 * Holds a managed string built either from a given string or by copying a null-terminated char
 * buffer; op_Implicit returns it, and Dispose frees m_psz through Module1.free only when it is
 * non-null.
 */
using System;

public class StringGasket : IDisposable
{
	private unsafe char* m_psz;
	private string m_sString;

	public unsafe StringGasket(char* psz)
	{
		m_psz = null;
		m_sString = new String(psz);
	}

	public unsafe StringGasket(String s)
	{
		m_sString = s;
		m_psz = null;
	}

	public string op_Implicit()
	{
		return m_sString;
	}

	private unsafe void ReleaseBuffer()
	{
		if (m_psz != null)
			Module1.free(m_psz);
	}

	#region IDisposable Members

	protected virtual unsafe void Dispose(bool disposing)
	{
		if (disposing)
		{
			if (m_psz != null)
				Module1.free(m_psz);
		}
	}

	public void Dispose()
	{
		Dispose(true);
		GC.SuppressFinalize(this);
	}
	#endregion
}
