using System.Collections.Generic;
using System.Linq;
using Xunit;
using Xunit.Abstractions;
using Xunit.Sdk;

[assembly: TestCollectionOrderer("Alteno.Tests.CollectionByNameOrderer", "Alteno.Tests")]

namespace Alteno.Tests
{
	/// <summary>
	/// Runs a class's tests in the order of their names: the job tests share one running
	/// program, as one user would use it, from the first launch to the exit.
	/// </summary>
	public class ByNameOrderer : ITestCaseOrderer
	{
		public IEnumerable<TTestCase> OrderTestCases<TTestCase>(IEnumerable<TTestCase> testCases) where TTestCase : ITestCase
		{
			return testCases.OrderBy(t => t.TestMethod.Method.Name, System.StringComparer.Ordinal);
		}
	}
}

namespace Alteno.Tests
{
	/// <summary>
	/// Runs the test collections in the order of their names: the rules before the program is
	/// started, then the jobs.
	/// </summary>
	public class CollectionByNameOrderer : ITestCollectionOrderer
	{
		public IEnumerable<ITestCollection> OrderTestCollections(IEnumerable<ITestCollection> testCollections)
		{
			return testCollections.OrderBy(c => c.DisplayName, System.StringComparer.Ordinal);
		}
	}
}
