# make test: builds the program, the stand-in devices and the tests, then runs the tests.
# make start: runs the updater against the stand-in devices of stubs/devices.conf.
OUT := src/bin/Debug/net48
DISPLAYRUN := $(if $(DISPLAY),,xvfb-run -a)
export LD_LIBRARY_PATH := $(CURDIR)/stubs/bin
export MONO_ENV_OPTIONS := --debug

build:
	mkdir -p stubs/bin
	gcc -shared -fPIC -O2 -Wall -Wl,-z,nodelete -o stubs/bin/libAvAudioTools.so stubs/avaudiotools.c -lX11 -lpthread
	ln -sf libAvAudioTools.so stubs/bin/libuser32.so
	dotnet build stubs/Packer/Packer.csproj
	dotnet build tests/UpdaterTests/UpdaterTests.csproj

test: build
	$(DISPLAYRUN) dotnet test tests/UpdaterTests/UpdaterTests.csproj --no-build

start: build
	mono stubs/Packer/bin/Debug/net48/Packer.exe $(OUT)/firmware.resources $(PACKAGE)
	AVSTUB_DEVICES=$(CURDIR)/stubs/devices.conf $(DISPLAYRUN) mono $(OUT)/ThresherUltimateCustomerFWU.exe

.PHONY: build test start
