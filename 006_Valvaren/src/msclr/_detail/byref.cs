/*
 * Wraps raw pointers to two native interfaces in disposable handles, so a using block or an
 * explicit Dispose call runs the matching release step. Each handle keeps the pointer from its
 * constructor and hands it back unchanged through op_MemberSelection.
 */
namespace msclr._detail
{
	internal partial class SingleUserProxyHandle : System.IDisposable
	{
		/// <summary>
		/// Stored as given, with no null check; the handle holds the address, not a copy of the
		/// object.
		/// </summary>
		private unsafe SAL.IValvaRenSalSingleUserProxy* ptr;

		public unsafe SingleUserProxyHandle(SAL.IValvaRenSalSingleUserProxy* p)
		{
			ptr = p;
		}

		[System.Runtime.CompilerServices.SpecialName]
		public unsafe SAL.IValvaRenSalSingleUserProxy* op_MemberSelection()
		{
			return ptr;
		}

		protected virtual void Dispose(bool disposing)
		{
			// Release runs only when disposing is true; a call with false does nothing.
			if (disposing)
			{
				ReleaseProxy();
			}
		}

		public void Dispose()
		{
			Dispose(true);
			System.GC.SuppressFinalize(this);
		}
	}

	internal partial class SessionHandle : System.IDisposable
	{
		private unsafe SAL.IValvaRenSalSession* ptr;

		public unsafe SessionHandle(SAL.IValvaRenSalSession* p)
		{
			ptr = p;
		}

		[System.Runtime.CompilerServices.SpecialName]
		public unsafe SAL.IValvaRenSalSession* op_MemberSelection()
		{
			return ptr;
		}

		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				// As with the proxy handle, a false argument skips the release.
				ReleaseSession();
			}
		}

		public void Dispose()
		{
			Dispose(true);
			System.GC.SuppressFinalize(this);
		}
	}
}
