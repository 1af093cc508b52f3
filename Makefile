# Builds the Windows stand-in, Grid and its tests. `make test` runs the tests under xvfb-run,
# `make run` starts Grid through the launcher on $(DISPLAY) (ARGS=-s starts it without the window).
export LD_LIBRARY_PATH := $(CURDIR)/stubs/win32:$(LD_LIBRARY_PATH)
export PATH := $(CURDIR)/stubs/bin:$(PATH)
export GRID_EXE := $(CURDIR)/src/bin/Debug/net48/Grid.exe
NUGET_PACKAGES ?= $(HOME)/.nuget/packages
XUNIT = $(NUGET_PACKAGES)/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe

.PHONY: all build test run clean

all: build

build:
	$(MAKE) -C stubs/win32
	dotnet build src/Grid.csproj
	dotnet build tests/Grid.Tests/Grid.Tests.csproj

test: build
	xvfb-run -a -s "-screen 0 1280x800x24" mono $(XUNIT) tests/Grid.Tests/bin/Debug/net48/Grid.Tests.dll -noshadow -parallel none

run:
	$(MAKE) -C stubs/win32
	dotnet build src/Grid.csproj
	mono stubs/win32/launcher.exe $(ARGS)

clean:
	$(MAKE) -C stubs/win32 clean
	rm -rf src/bin src/obj tests/Grid.Tests/bin tests/Grid.Tests/obj
