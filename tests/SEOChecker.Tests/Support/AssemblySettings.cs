using Xunit;

// The tests share the add-on's static caches, HttpContext.Current and one database.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
