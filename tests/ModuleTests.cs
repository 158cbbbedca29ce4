using System;
using Xunit;

public unsafe class ModuleTests
{
	private static int exitListCalls;

	private static void OnExit()
	{
		exitListCalls++;
	}

	// Mono runs a module's start once per process, in the first domain that uses it, so unload is
	// run here, in the test's own domain, after the start is checked.
	[Fact]
	public void LoadStartsTheModuleAndUnloadRunsItsExitListOnce()
	{
		Assert.Equal(new[] { 1, 1, 0 }, new[] { Module1.initialized, Module1.domainCount, Module1.uninitialized });
		Assert.Equal(new uint[] { 32, 32 }, new[] { Module1.__exit_list_size, Module1.__exit_list_size_app_domain });
		void** begin = (void**)Module1._decode_pointer(Module1.__onexitbegin_app_domain);
		*begin = Module1._encode_pointer((void*)(delegate*<void>)&OnExit);
		Module1.__onexitend_app_domain = (void**)Module1._encode_pointer(begin + 1);
		Module1.DomainUnload(null, EventArgs.Empty);
		Module1.DomainUnload(null, EventArgs.Empty);
		Assert.Equal(new[] { 1, 1, 0 }, new[] { exitListCalls, Module1.uninitialized, Module1.domainCount });
		Assert.Equal(new uint[] { 0, 0 }, new[] { Module1.__exit_list_size, Module1.__exit_list_size_app_domain });
	}
}
