// Stands in for Plugin.StoreReview: asking the store to show its review prompt. There is no store
// here, so the request is written to the console.
using System;
using Plugin.StoreReview.Abstractions;

namespace Plugin.StoreReview.Abstractions
{
    public interface IStoreReview
    {
        void RequestReview(bool testMode);
    }
}

namespace Plugin.StoreReview
{
    public static class CrossStoreReview
    {
        public static IStoreReview Current { get; } = new StoreReviewImplementation();
    }

    class StoreReviewImplementation : IStoreReview
    {
        public void RequestReview(bool testMode)
        {
            Console.WriteLine("[store review requested]");
        }
    }
}
