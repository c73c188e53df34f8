#!/usr/bin/env bash
# Levanta los servicios web de EvviZo: compila, arranca el sustituto de SQL Server (stubs/SqlServer, puerto 14330,
# base nueva), fastcgi-mono-server4 (127.0.0.1:9000) y nginx (http://127.0.0.1:8080). Ctrl-C lo detiene todo.
set -euo pipefail
cd "$(dirname "$0")"
RAIZ=$PWD
if ! command -v mono >/dev/null || ! command -v fastcgi-mono-server4 >/dev/null || ! command -v nginx >/dev/null; then
    apt-get update -q
    DEBIAN_FRONTEND=noninteractive apt-get install -y -q mono-complete mono-fastcgi-server4 nginx-light
fi
dotnet build src/WEBSERVICES/EvviZo.Servicios.csproj -nologo -v q
dotnet build stubs/SqlServer/SqlServer.csproj -nologo -v q

RUN=$(mktemp -d /tmp/evvizo-web.XXXX)
trap 'kill $(jobs -p) 2>/dev/null; nginx -p "$RUN" -c "$RUN/nginx.conf" -s stop 2>/dev/null; exit 0' EXIT INT TERM

dotnet stubs/SqlServer/bin/Debug/net10.0/SqlServer.dll 14330 "$RUN/evvizo.db" > "$RUN/sqlserver.log" 2>&1 &
for i in $(seq 100); do grep -q listo "$RUN/sqlserver.log" && break; sleep 0.2; done

fastcgi-mono-server4 --applications=/:"$RAIZ/src/WEBSERVICES" --socket=tcp:127.0.0.1:9000 > "$RUN/fastcgi.log" 2>&1 &

cat > "$RUN/nginx.conf" <<CONF
daemon on;
pid $RUN/nginx.pid;
error_log $RUN/nginx-error.log;
events {}
http {
    access_log $RUN/nginx-access.log;
    client_body_temp_path $RUN;
    fastcgi_temp_path $RUN;
    server {
        listen 127.0.0.1:8080;
        root $RAIZ/src/WEBSERVICES;
        location / {
            include /etc/nginx/fastcgi_params;
            fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
            fastcgi_param PATH_INFO "";
            fastcgi_pass 127.0.0.1:9000;
        }
    }
}
CONF
nginx -p "$RUN" -c "$RUN/nginx.conf"

echo "Registros en $RUN"
for s in RegistrarEnvio RegistrarEnviocorp RegistrarPedido UpdateEstadoGuia Utilidades; do
    echo "http://127.0.0.1:8080/EvviZo/Servicios/Envios/$s.asmx"
done
wait
