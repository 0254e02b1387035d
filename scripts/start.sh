#!/usr/bin/env bash
# Builds the site, then starts PostgreSQL (a cluster of the project's own, loaded from Database/ when new),
# fastcgi-mono-server4 and nginx on 127.0.0.1, and prints the login URL.
#   scripts/start.sh [state folder]   (default var/; the test command uses a fresh var/test)
set -euo pipefail
ROOT=$(cd "$(dirname "$0")/.." && pwd)
STATE=$(mkdir -p "${1:-$ROOT/var}" && cd "${1:-$ROOT/var}" && pwd)
PGBIN=/usr/lib/postgresql/15/bin
PGPORT=5433 SITEPORT=8080 FCGIPORT=9001
cd "$ROOT"
mkdir -p "$STATE/run"
# the folders web.config names (values under var/ that are folders)
for d in $(grep -o 'value="var/[^".]*"' web.config | sed 's/value="//; s/"$//'); do mkdir -p "$d"; done
dotnet build ReconSS.csproj -nologo -v q -clp:ErrorsOnly

# PostgreSQL, run as the postgres user
chmod 755 "$STATE" "$STATE/run"
if [ ! -f "$STATE/pgdata/PG_VERSION" ]; then
  mkdir -p "$STATE/pgdata" && chown postgres "$STATE/pgdata" "$STATE/run"
  su postgres -s /bin/sh -c "$PGBIN/initdb -D '$STATE/pgdata' -A trust -E UTF8 --locale=C.UTF-8" >/dev/null
  fresh=1
fi
if ! su postgres -s /bin/sh -c "$PGBIN/pg_ctl -D '$STATE/pgdata' status" >/dev/null 2>&1; then
  su postgres -s /bin/sh -c "$PGBIN/pg_ctl -D '$STATE/pgdata' -l '$STATE/run/postgres.log' -w \
    -o \"-p $PGPORT -k '$STATE/run' -c listen_addresses=127.0.0.1\" start" >/dev/null
fi
if [ "${fresh:-0}" = 1 ]; then
  psql() { command psql -h 127.0.0.1 -p $PGPORT -U postgres -q -v ON_ERROR_STOP=1 "$@"; }
  psql -d postgres -c "create role reconss login password 'reconss'"
  for db in reconss reconss_archive; do
    psql -d postgres -c "create database $db owner reconss"
    for f in Database/*.sql Database/packages/*.sql; do
      psql -d $db -U reconss -f "$f" >/dev/null
    done
  done
fi

# the loader's folder of each job loaded by EvlevexCSLoader
for d in $(command psql -h 127.0.0.1 -p $PGPORT -U reconss -d reconss -Atc "select directroy from application_jobs where load_type = 'DLL' union select xml_directory from application_jobs where xml_directory is not null" 2>/dev/null); do
  mkdir -p "var/csloader/$d"
done

# sshd (SFTP/SSH of the SAMA claim files, Business/AutomaticClaims.aspx): sshd on 127.0.0.1:22 with the test
# account of web.config's SFTPUserName/SFTPPwd (reconss/reconss); its claim folders (claim_dirs) are read and written by
# the database through COPY ... PROGRAM; the local CPS folders of web.config (CPS_P, CPS_P_IIS, MD5EXEPATH)
id reconss >/dev/null 2>&1 || useradd -m -s /bin/sh reconss
echo 'reconss:reconss' | chpasswd
mkdir -p /home/reconss/claims/in /home/reconss/claims/out && chmod 755 /home/reconss
chmod 777 /home/reconss/claims/in /home/reconss/claims/out
mkdir -p var/cps/p var/cps/published var/cps/md5 "$STATE/run/sshd" /run/sshd
command psql -h 127.0.0.1 -p $PGPORT -U postgres -q -d postgres -c "grant pg_execute_server_program to reconss" 2>/dev/null
[ -f "$STATE/run/sshd/host_ed25519" ] || ssh-keygen -q -t ed25519 -N '' -f "$STATE/run/sshd/host_ed25519"
# the host key's fingerprint, the one web.config's SFTPHostKey trusts (in var/sftp.config)
fp=$(ssh-keygen -l -E md5 -f "$STATE/run/sshd/host_ed25519.pub" | awk '{print $2}'); fp=${fp#MD5:}
echo "<appSettings><add key=\"SFTPHostKey\" value=\"ssh-ed25519 255 $fp\" /></appSettings>" > var/sftp.config
cat > "$STATE/run/sshd/sshd_config" <<CONF
ListenAddress 127.0.0.1
Port 22
HostKey $STATE/run/sshd/host_ed25519
PidFile $STATE/run/sshd/sshd.pid
PasswordAuthentication yes
KbdInteractiveAuthentication no
UsePAM no
PermitRootLogin no
AllowUsers reconss
Subsystem sftp internal-sftp
CONF
if ! { [ -f "$STATE/run/sshd/sshd.pid" ] && kill -0 "$(cat "$STATE/run/sshd/sshd.pid")" 2>/dev/null; }; then
  /usr/sbin/sshd -f "$STATE/run/sshd/sshd_config" -E "$STATE/run/sshd/sshd.log"
fi

# fastcgi-mono-server4 with the site in /ReconSS/, and nginx in front of it
if ! { [ -f "$STATE/run/fastcgi.pid" ] && kill -0 "$(cat "$STATE/run/fastcgi.pid")" 2>/dev/null; }; then
  nohup fastcgi-mono-server4 /applications=/ReconSS/:"$ROOT" /socket=tcp:127.0.0.1:$FCGIPORT \
    /logfile="$STATE/run/fastcgi.log" /printlog=false >"$STATE/run/fastcgi.out" 2>&1 &
  echo $! > "$STATE/run/fastcgi.pid"
fi
mkdir -p "$STATE/run/nginx"
cat > "$STATE/run/nginx.conf" <<CONF
daemon on;
pid $STATE/run/nginx.pid;
error_log $STATE/run/nginx-error.log;
events { worker_connections 256; }
http {
  access_log off;
  charset utf-8;
  client_body_temp_path $STATE/run/nginx; fastcgi_temp_path $STATE/run/nginx;
  proxy_temp_path $STATE/run/nginx; uwsgi_temp_path $STATE/run/nginx; scgi_temp_path $STATE/run/nginx;
  client_max_body_size 50m;
  server {
    listen 127.0.0.1:$SITEPORT;
    location = / { return 302 /ReconSS/Security/LoginPage.aspx; }
    location /ReconSS/ {
      include /etc/nginx/fastcgi_params;
      fastcgi_param PATH_INFO "";
      fastcgi_param SCRIPT_FILENAME $ROOT\$fastcgi_script_name;
      fastcgi_read_timeout 600;
      fastcgi_pass 127.0.0.1:$FCGIPORT;
    }
  }
}
CONF
if ! { [ -f "$STATE/run/nginx.pid" ] && kill -0 "$(cat "$STATE/run/nginx.pid")" 2>/dev/null; }; then
  nginx -c "$STATE/run/nginx.conf" -p "$STATE/run"
fi
for i in $(seq 1 120); do
  code=$(curl -s -o /dev/null -w '%{http_code}' "http://127.0.0.1:$SITEPORT/ReconSS/Security/LoginPage.aspx" || true)
  [ "$code" = 200 ] && break; sleep 1
done
echo "ReconSS: http://127.0.0.1:$SITEPORT/ReconSS/Security/LoginPage.aspx (HTTP $code)"
