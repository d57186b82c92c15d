using System;
using System.Collections.Generic;
using System.Linq;
using Xunit.Abstractions;
using Xunit.Sdk;

namespace Tests
{
	// Runs a class's tests in the order of their names, for tests that share the add-on's static state.
	public class ByNameOrderer : ITestCaseOrderer
	{
		public IEnumerable<TTestCase> OrderTestCases<TTestCase>(IEnumerable<TTestCase> testCases) where TTestCase : ITestCase
		{
			return testCases.OrderBy(testCase => testCase.TestMethod.Method.Name, StringComparer.Ordinal);
		}
	}
}
