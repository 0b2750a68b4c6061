using Xunit;

// WinForms under Mono is not safe for windows created on several threads at once.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
