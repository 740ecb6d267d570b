#!/usr/bin/env bash
# Builds the solution, then runs each test class in a process of its own under one X server: the
# add-ins' WinForms under Mono share process-wide state, so one class's windows stay out of the next.
# A class whose test host hangs or crashes before it reports (Mono's WinForms, seldom) runs once more.
# A failed test is printed with its message and the top of its stack.
set -e
cd "$(dirname "$0")/.."
dotnet build AddIns.sln
classes=$(grep -ho "public class [A-Za-z]*Tests\b" tests/AddIns.Tests/*.cs | awk '{print $3}')
xvfb-run -a bash -c '
passed=0; failed=0
for class in '"$(echo $classes)"'; do
  log=$(mktemp)
  for attempt in 1 2; do
    timeout -k 10 300 dotnet test tests/AddIns.Tests --no-build --filter "FullyQualifiedName~AddIns.Tests.$class." > "$log" 2>&1 || true
    grep -qE "Passed!|Failed!" "$log" && break
    echo "$class: the test host hung or crashed before reporting; running the class again"
  done
  if grep -qE "Passed!|Failed!" "$log"; then grep -E -A15 "^\s+Failed " "$log"; grep -E "Passed!|Failed!" "$log"; else cat "$log"; fi
  p=$(grep -oE "Passed: +[0-9]+" "$log" | grep -oE "[0-9]+" | tail -1); f=$(grep -oE "Failed: +[0-9]+" "$log" | grep -oE "[0-9]+" | tail -1)
  passed=$((passed + ${p:-0})); failed=$((failed + ${f:-1}))
  rm -f "$log"
done
echo "$passed passed, $failed failed"
[ "$failed" -eq 0 ]'
