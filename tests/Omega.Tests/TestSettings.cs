using Xunit;

// The program's services are static singletons (LibraryManager, the open project file, the ETS project): tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
