namespace msclr.com
{
    internal partial class BatchSessionPointer
    {
        /// <summary>Creates the batch session (the image store's stand-in serves any context).</summary>
        public unsafe void CreateInstance(_GUID* rclsid, void* outer, uint context)
        {
            obj_rcw = new SAL.BatchSession();
        }

        private unsafe SAL.IMcKSTBatchSession* GetInterface()
        {
            return obj_rcw == null ? null : SAL.IMcKSTBatchSession.AddRef(obj_rcw);
        }
    }
}
