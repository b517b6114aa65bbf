# Builds the library, the stand-ins, the tests and the example; runs the tests or the example under Mono.
NUGET_PACKAGES ?= $(HOME)/.nuget/packages
XUNIT = $(NUGET_PACKAGES)/xunit.runner.console/2.9.3/tools/net472/xunit.console.exe
TESTS = tests/Obrotro.CCM.ClientLibrary.Tests/bin/Debug/net48/Obrotro.CCM.ClientLibrary.Tests.dll
EXAMPLE = example/bin/Debug/net48/Obrotro.CCM.ClientLibrary.Example.exe
# Mono finds the server stand-in, libole32.so, for CoCreateInstance and the host's DllImports.
RUN = LD_LIBRARY_PATH=$(CURDIR)/stubs/ccm/bin$${LD_LIBRARY_PATH:+:$$LD_LIBRARY_PATH} mono

.PHONY: all native test example clean

all: native
	dotnet build tests/Obrotro.CCM.ClientLibrary.Tests
	dotnet build example

native: stubs/ccm/bin/libole32.so

stubs/ccm/bin/libole32.so: stubs/ccm/ccm.c
	mkdir -p stubs/ccm/bin
	gcc -shared -fPIC -O2 -Wall -o $@ $< -ldl -lpthread

test: all
	$(RUN) $(XUNIT) $(TESTS) -parallel none

example: all
	$(RUN) $(EXAMPLE)

clean:
	rm -rf stubs/ccm/bin */bin */obj */*/bin */*/obj
