#!/bin/sh
# Stand-in for the MD5 program web.config's MD5EXE names (the bank's executable, not to be had). Given a bare CPS file
# name, it writes <name>-MD5<ext> (the page's Insert(Length - 4, "-MD5")) holding the file's MD5 as md5sum's line
# "<md5>  <name>", beside the file, which it looks for in web.config's MD5EXEPATH (AutomaticClaims) and CPS_P (CPS/MD5).
root=$(cd "$(dirname "$0")/.." && pwd)
name=$1
[ -n "$name" ] || { echo "md5: no file name" >&2; exit 1; }
setting() { sed -n "s/.*key=\"$1\" value=\"\([^\"]*\)\".*/\1/p" "$root/web.config"; }
md5name=$(printf '%s' "$name" | sed 's/\(....\)$/-MD5\1/')
for dir in "$(setting MD5EXEPATH)" "$(setting CPS_P)"; do
  case "$dir" in /*) ;; *) dir="$root/$dir" ;; esac
  if [ -f "$dir/$name" ]; then
    (cd "$dir" && md5sum "$name") > "$dir/.$md5name.tmp" && mv "$dir/.$md5name.tmp" "$dir/$md5name"
    exit $?
  fi
done
echo "md5: $name not found" >&2
exit 1
