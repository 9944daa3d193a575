using System;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

// The engine stand-in is one static world: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Setup
{
	// An exception in a script fails the test instead of being logged, as Unity would log it.
	[ModuleInitializer]
	internal static void FailOnScriptExceptions()
	{
		// Only exceptions throw. Every other log type is dropped.
		Engine.Log = (type, message) =>
		{
			if (type == LogType.Exception)
				throw new Exception(message);
		};
	}
}
