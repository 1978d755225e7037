// Stand-in for Google Play In-App Review: the review flow is requested and shown at once; no Play Store.
using System;
using UnityEngine;

namespace Google.Play.Review
{
    public enum ReviewErrorCode
    {
        NoError,
        ErrorRequestingFlow,
        ErrorLaunchingFlow
    }

    public class PlayReviewInfo
    {
    }

    public class VoidResult
    {
    }

    public class PlayAsyncOperation<TResult, TError> : CustomYieldInstruction
    {
        private readonly TResult result;

        internal PlayAsyncOperation(TResult result, TError error)
        {
            this.result = result;
            Error = error;
        }

        public bool IsDone => true;
        public TError Error { get; }
        public override bool keepWaiting => !IsDone;

        public TResult GetResult() => result;

        // The operation is already done, so a handler runs as soon as it is added.
        public event Action<PlayAsyncOperation<TResult, TError>> Completed
        {
            add { value?.Invoke(this); }
            remove { }
        }
    }

    public class ReviewManager
    {
        public PlayAsyncOperation<PlayReviewInfo, ReviewErrorCode> RequestReviewFlow()
        {
            return new PlayAsyncOperation<PlayReviewInfo, ReviewErrorCode>(new PlayReviewInfo(), ReviewErrorCode.NoError);
        }

        public PlayAsyncOperation<VoidResult, ReviewErrorCode> LaunchReviewFlow(PlayReviewInfo info)
        {
            if (info == null)
            {
                return new PlayAsyncOperation<VoidResult, ReviewErrorCode>(null, ReviewErrorCode.ErrorLaunchingFlow);
            }
            Debug.Log("[Review] review flow shown");
            return new PlayAsyncOperation<VoidResult, ReviewErrorCode>(new VoidResult(), ReviewErrorCode.NoError);
        }
    }
}
