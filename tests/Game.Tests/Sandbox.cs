// Runs each test body in a fresh load context, so the game's static state (singletons, states)
// starts anew, with a fresh save folder: like a new start of the program.
using System;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Runtime.Loader;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
	public static class Sandbox
	{
		static readonly string dir = Path.GetDirectoryName(typeof(Sandbox).Assembly.Location);

		static Sandbox()
		{
			if (Environment.GetEnvironmentVariable("TEST_LOG") != "1") Console.SetError(TextWriter.Null);
		}

		/// <summary>Call first in a test: true when the test has just run in a fresh program, so
		/// the caller returns; false inside that program, where the body goes on.</summary>
		public static bool Run(object test, [CallerMemberName] string method = null)
		{
			if (AssemblyLoadContext.GetLoadContext(typeof(Sandbox).Assembly) != AssemblyLoadContext.Default) return false;
			var data = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(data);
			Environment.SetEnvironmentVariable("GAME_DATA_DIR", data);
			try { Restart(test, method); }
			finally { Directory.Delete(data, true); }
			return true;
		}

		/// <summary>Runs a method of the test class in a new program that keeps the save folder.</summary>
		public static void Restart(object test, string method)
		{
			var context = new Context();
			try
			{
				var type = context.LoadFromAssemblyPath(typeof(Sandbox).Assembly.Location).GetType(test.GetType().FullName);
				type.GetMethod(method).Invoke(Activator.CreateInstance(type), null);
			}
			catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
			finally { context.Unload(); }
		}

		class Context : AssemblyLoadContext
		{
			public Context() : base(true) { }
			protected override Assembly Load(AssemblyName name)
			{
				var path = Path.Combine(dir, name.Name + ".dll");
				return name.Name == "Game" || name.Name == "Stubs" || name.Name == "Host" || name.Name == "Game.Tests" ? LoadFromAssemblyPath(path) : null;
			}
		}
	}
}
