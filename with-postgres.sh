#!/usr/bin/env bash
# Runs the command it is given with a PostgreSQL 15 on 127.0.0.1:5433. When none answers there, it starts a
# throwaway cluster (trust auth) for the command and stops it afterwards.
set -u
BIN=/usr/lib/postgresql/15/bin
PORT=5433
as_postgres() { if [ "$(id -u)" = 0 ]; then runuser -u postgres -- "$@"; else "$@"; fi; }

dir=
if ! "$BIN/pg_isready" -q -h 127.0.0.1 -p "$PORT"; then
    dir=$(mktemp -d)
    [ "$(id -u)" = 0 ] && chown postgres "$dir"
    as_postgres "$BIN/initdb" -D "$dir/data" -A trust -U postgres >/dev/null || exit 1
    as_postgres "$BIN/pg_ctl" -D "$dir/data" -l "$dir/log" -w \
        -o "-h 127.0.0.1 -p $PORT -k $dir" start >/dev/null || { cat "$dir/log"; exit 1; }
fi
"$@"
rc=$?
if [ -n "$dir" ]; then
    as_postgres "$BIN/pg_ctl" -D "$dir/data" -m fast -w stop >/dev/null
    rm -rf "$dir"
fi
exit $rc
