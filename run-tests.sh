#!/bin/bash
# Builds every part and runs all tests under Mono: windows on a display of their own (Xvfb),
# WS-Discovery multicast in a network namespace of its own with only loopback.
set -e
cd "$(dirname "$0")"
dotnet build GatewaySuite.slnx -nologo -v q
export PATH="$PWD/stubs/wintools:$PATH"
runner="${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"
set +e
unshare -n sh -c 'ip link set lo up; ip link set lo multicast on; ip route add 224.0.0.0/4 dev lo;
  exec xvfb-run -a -s "-screen 0 1280x1024x24" mono "$0" tests/bin/Debug/GatewaySuite.Tests.exe -noshadow -parallel none' "$runner" > /tmp/gateway-tests.log 2>&1
status=$?
cat /tmp/gateway-tests.log
summary=$(grep -E "Total: [0-9]+, Errors: [0-9]+, Failed: [0-9]+" /tmp/gateway-tests.log | tail -1)
total=$(sed -E 's/.*Total: ([0-9]+).*/\1/' <<<"$summary"); failed=$(sed -E 's/.*Failed: ([0-9]+).*/\1/' <<<"$summary")
errors=$(sed -E 's/.*Errors: ([0-9]+).*/\1/' <<<"$summary"); skipped=$(sed -E 's/.*Skipped: ([0-9]+).*/\1/' <<<"$summary")
echo "$((total - failed - skipped)) passed, $((failed + errors)) failed, $skipped skipped"
exit $status
