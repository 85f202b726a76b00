/*
 * Checks that DelegateCommand turns string and null parameters into ints, runs its action with
 * them, consults its predicate, and answers true when no predicate is given.
 */
using System.Collections.Generic;
using WindowsFirewallControl.Common;
using Xunit;

namespace WindowsFirewallControl.Tests
{
	public class DelegateCommandTests
	{
		[Fact]
		public void ParametersAreConvertedAndCanExecuteIsConsulted()
		{
			var executed = new List<int>();
			var command = new DelegateCommand<int>(executed.Add, value => value > 3);

			command.Execute("5");
			// Null arrives as 0, the int default, so it is still executed and recorded.
			command.Execute(null);

			Assert.Equal(new[] {5, 0}, executed);
			Assert.True(command.CanExecute("4"));
			// Null becomes 0 here too, and 0 > 3 is false.
			Assert.False(command.CanExecute(null));
			Assert.True(new DelegateCommand<int>(executed.Add).CanExecute(null));
		}
	}
}
