#!/usr/bin/env bash
# Runs the built launcher (out/) through Mono under a display, as a user starts it.
set -u
root=$(cd "$(dirname "$0")/.." && pwd)
export PATH="$root/stubs:$PATH"
passed=0 failed=0
result() { if [ "$2" = 0 ]; then passed=$((passed + 1)); else failed=$((failed + 1)); echo "FAIL: $1"; fi; }
# The launcher's dialog is up: end that launcher.
dialog() { timeout 20 xdotool search --sync --name PRIVEREN >/dev/null; local found=$?; kill "$1"; wait "$1"; return $found; }

app=$(mktemp -d) && cp -r "$root/out/." "$app" && mkdir -p "$app/runtime"
ln -sf "$(command -v node)" "$app/runtime/node.exe"
output=$(mono "$app/SynorexLauncher.exe")
[ $? = 0 ] && [ "$output" = "opened $app/index.html" ]; result "launch opens the folder's index.html" $?

rm "$app/index.html"
mono "$app/SynorexLauncher.exe" & dialog $!; result "a missing app file shows the dialog" $?

touch "$app/index.html" && rm "$app/runtime/node.exe"
current=$(mktemp -d) && printf '#!/bin/sh\ntouch "%s/ran"\n' "$current" > "$current/node.exe" && chmod +x "$current/node.exe"
(cd "$current" && PATH="$PATH;;\"\";" exec mono "$app/SynorexLauncher.exe") & dialog $! && [ ! -e "$current/ran" ]
result "an empty or quoted empty PATH entry does not run the current folder's node.exe" $?

echo "$passed passed, $failed failed"
[ "$failed" = 0 ]
