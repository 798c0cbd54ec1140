/*
 * Exposes a .NET Stream through the COM UCOMIStream interface, so COM code can read, write, seek
 * and resize it. Those calls go to the wrapped stream, and any byte-count or position pointer that
 * is not IntPtr.Zero receives the result. Clone returns null, Stat returns an empty STATSTG, and
 * the commit, revert, copy and locking members leave the stream untouched.
 */
using System;

namespace DALSATO.EDITOR
{
	public class ComStream : System.Runtime.InteropServices.UCOMIStream
	{
		private System.IO.Stream stream;

		public ComStream(System.IO.Stream stream)
		{
			this.stream = stream;
		}

		void System.Runtime.InteropServices.UCOMIStream.Clone(out 
			System.Runtime.InteropServices.UCOMIStream ppstm)
		{
			ppstm = null;
		}

		public void Commit(int grfCommitFlags)
		{
		}

		public void CopyTo(System.Runtime.InteropServices.UCOMIStream pstm, 
			long cb, 
			IntPtr pcbRead, 
			IntPtr pcbWritten)
		{
		}

		public void LockRegion(long libOffset, 
			long cb, 
			int dwLockType)
		{
		}

		public void Read(byte[] pv, 
			int cb, 
			IntPtr pcbRead)
		{
			// Up to cb bytes are read into pv starting at index 0.
			int read = stream.Read(pv, 0, cb);
			if (pcbRead != IntPtr.Zero)
				System.Runtime.InteropServices.Marshal.WriteInt32(pcbRead, read);
		}

		public void Revert()
		{
		}

		void System.Runtime.InteropServices.UCOMIStream.Seek(
			long dlibMove, 
			int dwOrigin, 
			System.IntPtr plibNewPosition)
		{
			// COM seek origins 0, 1 and 2 (set, current, end) have the same values as SeekOrigin
			// Begin, Current and End, so the cast maps them directly.
			long newPosition = stream.Seek(dlibMove, (System.IO.SeekOrigin)dwOrigin);
			if (plibNewPosition != IntPtr.Zero)
				System.Runtime.InteropServices.Marshal.WriteInt64(plibNewPosition, newPosition);
		}

		public void SetSize(long libNewSize)
		{
			stream.SetLength(libNewSize);
		}
		
		public void Stat(out System.Runtime.InteropServices.STATSTG pstatstg, int grfStatFlag)
		{
			pstatstg = new System.Runtime.InteropServices.STATSTG();
		}

		public void UnlockRegion(long libOffset, 
			long cb, 
			int dwLockType)
		{
		}

		public void Write(byte[] pv, 
			int cb, 
			System.IntPtr pcbWritten)
		{
			// Reports cb as the count written, because Stream.Write returns no count.
			stream.Write(pv, 0, cb);
			if (pcbWritten != IntPtr.Zero)
				System.Runtime.InteropServices.Marshal.WriteInt32(pcbWritten, cb);
		}
	}
}
