namespace msclr._detail
{
    internal partial class BatchSessionHandle
    {
        /// <summary>A second reference on the same session (AddRef), released by its own Dispose.</summary>
        public unsafe BatchSessionHandle(BatchSessionHandle other)
        {
            ptr = SAL.IMcKSTBatchSession.AddRef(SAL.IMcKSTBatchSession.Session(other.ptr));
        }

        private unsafe void ReleasePointer()
        {
            SAL.IMcKSTBatchSession.Release(ptr);
            ptr = null;
        }
    }
}
