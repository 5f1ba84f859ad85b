namespace SyveTia.Publish.Core.Deployment
{
    /// <summary>
    /// Immutable value object for a failed attempt during preview
    /// resolution. <see cref="Reason"/> tells why the attempt failed;
    /// <see cref="Detail"/> carries any additional message.
    /// </summary>
    public sealed class PreviewFailure
    {
        /// <summary>
        /// Both fields are readonly, so an instance never changes after it is constructed.
        /// </summary>
        private readonly PreviewFailureReason mReason;
        private readonly string mDetail;

        public PreviewFailure(PreviewFailureReason reason, string detail)
        {
            mReason = reason;
            // A null detail is stored as empty, which keeps Detail from ever returning null.
            mDetail = detail ?? string.Empty;
        }

        /// <summary>
        /// The structured reason for this failure.
        /// </summary>
        public PreviewFailureReason Reason
        {
            get { return mReason; }
        }

        /// <summary>
        /// Additional detail for this failure. Never null; empty when
        /// none was supplied.
        /// </summary>
        public string Detail
        {
            get { return mDetail; }
        }
    }
}
