#!/usr/bin/env bash
# Compila todo y corre las pruebas: levanta el sustituto de SQL Server (stubs/SqlServer) en un puerto libre
# de 127.0.0.1 con una base nueva, corre xunit bajo Mono y lo detiene.
set -euo pipefail
cd "$(dirname "$0")"
dotnet build src/WEBSERVICES/EvviZo.Servicios.csproj -nologo -v q
dotnet build tests/EvviZo.Tests/EvviZo.Tests.csproj -nologo -v q
dotnet build stubs/SqlServer/SqlServer.csproj -nologo -v q

PUERTO=$(python3 -c 'import socket; s=socket.socket(); s.bind(("127.0.0.1", 0)); print(s.getsockname()[1])')
TMP=$(mktemp -d)
dotnet stubs/SqlServer/bin/Debug/net10.0/SqlServer.dll "$PUERTO" "$TMP/evvizo.db" > "$TMP/sqlserver.log" 2>&1 &
SQLPID=$!
trap 'kill $SQLPID 2>/dev/null || true; rm -rf "$TMP"' EXIT
for i in $(seq 100); do grep -q listo "$TMP/sqlserver.log" && break; sleep 0.2; done

CONFIG=tests/EvviZo.Tests/bin/EvviZo.Tests.dll.config
sed -i -E "s/127\.0\.0\.1,[0-9]+/127.0.0.1,$PUERTO/" "$CONFIG"
RUNNER=$(find ~/.nuget/packages/xunit.runner.console/2.9.3/tools/net48 -name xunit.console.exe)
set +e
mono "$RUNNER" tests/EvviZo.Tests/bin/EvviZo.Tests.dll -noshadow -parallel none -xml "$TMP/resultado.xml" "$@"
CODIGO=$?
set -e
python3 - "$TMP/resultado.xml" <<'PY' || true
import sys, xml.etree.ElementTree as ET
a = ET.parse(sys.argv[1]).getroot().find("assembly")
print(f"{a.get('passed')} passed, {a.get('failed')} failed, {a.get('skipped')} skipped")
PY
[ "$CODIGO" = 0 ] || { echo "--- registro del sustituto de SQL Server ---"; tail -50 "$TMP/sqlserver.log"; }
exit $CODIGO
