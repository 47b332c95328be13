#!/usr/bin/env bash
# Builds every project of the solution, then runs the tests under mono (README: "Build and test").
set -euo pipefail
cd "$(dirname "$0")"
export MONO_IOMAP=all
dotnet build DRAVEVIO.slnx -nologo -v q
# Setup checks its own signature: sign it and its data with the local test certificate (stubs/signing).
stubs/signing/sign.sh
runner="${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3/tools/net48"
cd tests/bin/Debug
# The runner is the running exe: beside the tests, the program finds its _doc stylesheets as beside Setup.exe.
cp -n "$runner"/xunit.console.exe* "$runner"/xunit.runner.*.dll .
# One test at a time: Mono's crypto and registry are not safe to set up from several threads at once.
xvfb-run -a mono xunit.console.exe DRAVEVIO.Tests.dll -noappdomain -parallel none -xml results.xml
python3 -c "import xml.etree.ElementTree as E; a=E.parse('results.xml').getroot().find('assembly'); print('tests: %s passed, %s failed' % (a.get('passed'), a.get('failed')))"
