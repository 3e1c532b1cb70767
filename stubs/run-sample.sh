#!/usr/bin/env bash
# The README's sample run on the stand-ins: creates the sample Due database (SQLite, due.db),
# starts the shop stand-in on 127.0.0.1:5180, runs the connector twice (the second run updates)
# and prints what the shop then holds.
set -euo pipefail
cd "$(dirname "$0")/.."
dotnet build --nologo -v q
dotnet run --no-build --project stubs/DueDb -- due.db
dotnet stubs/WooCommerceShop/bin/Debug/net10.0/WooCommerceShop.dll --urls http://127.0.0.1:5180 > shop.json &
shop=$!
trap 'kill $shop 2>/dev/null || true' EXIT
until curl -s -o /dev/null http://127.0.0.1:5180/; do sleep 0.2; done
dotnet run --no-build --project src
dotnet run --no-build --project src
kill -TERM $shop
wait $shop || true
cat shop.json
