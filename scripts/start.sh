#!/bin/bash
# Starts the site: PostgreSQL, the databases cap and northwind (created and loaded when missing),
# the SQL Server stand-in stubs/TdsServer on 127.0.0.1:1433 (the name "server" set in /etc/hosts),
# fastcgi-mono-server4 on 127.0.0.1:9000 and nginx on http://127.0.0.1:8080/Default.aspx.
set -e
# Run under `flock /tmp/cap.build.lock`: the servers started below must not inherit the lock's fd (3).
exec 3>&-
ROOT="$(cd "$(dirname "$0")/.." && pwd)"
RUN="$ROOT/run"
mkdir -p "$RUN/nginx" "$ROOT/src/TempPhotos"
export MONO_IOMAP=all

pg_ctlcluster 15 main start 2>/dev/null || true
until pg_isready -h 127.0.0.1 -q; do sleep 0.5; done
psql_su() { su postgres -c "psql -v ON_ERROR_STOP=1 -qAt $*"; }
if [ "$(psql_su "-c \"select 1 from pg_roles where rolname='cap'\"")" != "1" ]; then
    psql_su "-c \"create role cap login password 'cap'\""
fi
psql_su "-c \"alter role cap createdb\""
if [ "$(psql_su "-c \"select 1 from pg_database where datname='cap'\"")" != "1" ]; then
    psql_su "-c \"create database cap owner cap\""
    for f in schema seed; do
        PGPASSWORD=cap psql -v ON_ERROR_STOP=1 -q -h 127.0.0.1 -U cap -d cap -f "$ROOT/db/$f.sql"
    done
fi
if [ "$(psql_su "-c \"select 1 from pg_database where datname='northwind'\"")" != "1" ]; then
    psql_su "-c \"create database northwind owner cap\""
    PGPASSWORD=cap psql -v ON_ERROR_STOP=1 -q -h 127.0.0.1 -U cap -d northwind -f "$ROOT/db/northwind.sql"
fi
grep -qE "[[:space:]]server([[:space:]]|$)" /etc/hosts || echo "127.0.0.1 server" >> /etc/hosts

if [ ! -f "$ROOT/src/bin/CAP.dll" ]; then
    dotnet build "$ROOT/src/CAP.csproj" -nologo -v q
fi
if [ ! -f "$ROOT/stubs/TdsServer/bin/TdsServer.exe" ]; then
    dotnet build "$ROOT/stubs/TdsServer/TdsServer.csproj" -nologo -v q
fi

"$ROOT/scripts/stop.sh"
nohup mono "$ROOT/stubs/TdsServer/bin/TdsServer.exe" > "$RUN/tdsserver.log" 2>&1 &
echo $! > "$RUN/tdsserver.pid"
# SqlClient's integrated security goes through GSSAPI; gss-ntlmssp signs in with this NTLM user.
echo "CAP:cap:cap" > "$RUN/ntlm-user"
export NTLM_USER_FILE="$RUN/ntlm-user" NTLMUSER=cap
nohup fastcgi-mono-server4 /applications=/:"$ROOT/src/" /socket=tcp:127.0.0.1:9000 \
    > "$RUN/fastcgi.log" 2>&1 &
echo $! > "$RUN/fastcgi.pid"
nginx -p "$ROOT/" -c nginx.conf

# The first request compiles the pages; wait until the sign-in page answers.
for i in $(seq 1 120); do
    if curl -sf -o /dev/null http://127.0.0.1:8080/Default.aspx; then
        echo "Site running: http://127.0.0.1:8080/Default.aspx"
        exit 0
    fi
    sleep 1
done
echo "The site did not answer; see $RUN/fastcgi.log" >&2
exit 1
