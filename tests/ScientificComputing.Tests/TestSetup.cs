using Xunit;

// WinForms under Mono is not safe for windows created on several threads: every test runs on one thread.
[assembly: CollectionBehavior(DisableTestParallelization = true, MaxParallelThreads = 1)]
