#!/usr/bin/env bash
# Builds every part and runs the tests under Mono, in a virtual X display, with a HOME and a
# machine registry of their own so that Mono's file registry starts empty.
set -euo pipefail
cd "$(dirname "$0")"
dotnet build ObroVik.slnx -c Release -nologo -v quiet
runner="$(dotnet nuget locals global-packages -l | sed 's/^global-packages: //')xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"
scratch="$(mktemp -d)"
trap 'rm -rf "$scratch"' EXIT
mkdir -p "$scratch/home" "$scratch/machine"
HOME="$scratch/home" MONO_REGISTRY_PATH="$scratch/machine" MONO_IOMAP=all \
  xvfb-run -a mono "$runner" bin/Release/ObroVik.Tests.dll -noshadow -parallel none \
  -xml "$scratch/results.xml" "$@"
python3 - "$scratch/results.xml" <<'PY'
import sys, xml.etree.ElementTree as ET
a = ET.parse(sys.argv[1]).getroot().find("assembly")
print(f"{a.get('passed')} passed, {a.get('failed')} failed, {a.get('skipped')} skipped")
PY
