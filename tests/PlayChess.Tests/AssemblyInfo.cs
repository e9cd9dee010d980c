using Xunit;

// The tests share the one UI looper of the Android stand-in and the lobby port 4502.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
