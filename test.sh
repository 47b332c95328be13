#!/usr/bin/env bash
# Builds every project of the solution, then runs the tests under mono (README: "Build and test").
set -euo pipefail
cd "$(dirname "$0")"
export MONO_IOMAP=all
dotnet build DRAVEVIO.slnx -nologo -v q
# Setup checks its own signature: sign it and its data with the local test certificate (stubs/signing).
stubs/signing/sign.sh
runner="${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"
cd tests/bin/Debug
xvfb-run -a mono "$runner" DRAVEVIO.Tests.dll -noappdomain -xml results.xml
python3 -c "import xml.etree.ElementTree as E; a=E.parse('results.xml').getroot().find('assembly'); print('tests: %s passed, %s failed' % (a.get('passed'), a.get('failed')))"
