#!/bin/bash
# Stops the nginx, fastcgi-mono-server4 and stubs/TdsServer that scripts/start.sh started (PostgreSQL stays).
ROOT="$(cd "$(dirname "$0")/.." && pwd)"
RUN="$ROOT/run"
if [ -f "$RUN/nginx.pid" ]; then
    nginx -p "$ROOT/" -c nginx.conf -s quit 2>/dev/null
    rm -f "$RUN/nginx.pid"
fi
if [ -f "$RUN/fastcgi.pid" ]; then
    kill "$(cat "$RUN/fastcgi.pid")" 2>/dev/null
    rm -f "$RUN/fastcgi.pid"
fi
if [ -f "$RUN/tdsserver.pid" ]; then
    kill "$(cat "$RUN/tdsserver.pid")" 2>/dev/null
    rm -f "$RUN/tdsserver.pid"
fi
pkill -f "fastcgi-mono-server4.exe /applications=/:$ROOT/src/" 2>/dev/null
sleep 1
exit 0
