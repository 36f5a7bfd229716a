using Xunit;

// Xamarin.Forms keeps global state: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
