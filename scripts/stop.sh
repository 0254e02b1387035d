#!/usr/bin/env bash
# Stops what start.sh started for a state folder (default var/).
ROOT=$(cd "$(dirname "$0")/.." && pwd)
STATE=${1:-$ROOT/var}
# sshd
[ -f "$STATE/run/sshd/sshd.pid" ] && { kill "$(cat "$STATE/run/sshd/sshd.pid")" 2>/dev/null; rm -f "$STATE/run/sshd/sshd.pid"; }
[ -f "$STATE/run/nginx.pid" ] && nginx -c "$STATE/run/nginx.conf" -p "$STATE/run" -s stop 2>/dev/null
[ -f "$STATE/run/fastcgi.pid" ] && { pkill -P "$(cat "$STATE/run/fastcgi.pid")" 2>/dev/null; kill "$(cat "$STATE/run/fastcgi.pid")" 2>/dev/null; rm -f "$STATE/run/fastcgi.pid"; }
[ -d "$STATE/pgdata" ] && su postgres -s /bin/sh -c "/usr/lib/postgresql/15/bin/pg_ctl -D '$STATE/pgdata' -m fast stop" >/dev/null 2>&1
true
