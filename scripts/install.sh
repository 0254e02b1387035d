#!/usr/bin/env bash
# Installs what a fresh Debian machine lacks to build, run and test the site.
set -euo pipefail
export DEBIAN_FRONTEND=noninteractive
need=""
for p in mono-complete mono-fastcgi-server4 nginx postgresql-15 openssh-server libjs-jquery iproute2 procps; do
  dpkg -s "$p" >/dev/null 2>&1 || need="$need $p"
done
if [ -n "$need" ]; then
  apt-get update -qq
  apt-get install -y -qq $need >/dev/null
fi
command -v dotnet >/dev/null || { echo "install.sh: the .NET SDK (dotnet) is needed"; exit 1; }
