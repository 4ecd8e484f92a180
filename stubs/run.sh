#!/bin/bash
# Runs one program of this repository against the sample configuration (stubs/sample) and the two
# stand-ins (stubs/SqlServer for SQL Server, stubs/Platform for the learning-platform server).
#   bash stubs/run.sh <program.exe> [arguments]
#   e.g. bash stubs/run.sh 003_Extractor/bin/Debug/net48/Extractor.exe -S c2b84640-5c5e-45b8-930d-3217f155f88f -K daily
# RUN_DIR=<dir>  run folder, made afresh (default /tmp/extractors-run)
# NO_SQL=1       do not start the SQL stand-in (shows the connection-error path)
# Build first: dotnet build Extractors.sln (the stand-ins are taken from stubs/*/bin/Debug/net48).
set -u
[ $# -ge 1 ] || { sed -n 2,9p "$0"; exit 2; }
ROOT=$(cd "$(dirname "$0")/.." && pwd)
PROGRAM=$(realpath "$1"); shift
listens() { (exec 3<>/dev/tcp/127.0.0.1/$1) 2>/dev/null; }
for port in 14330 8480 8443; do   # another run still holding a port: wait for it (up to 2 minutes)
	for i in $(seq 600); do listens $port || break; [ $i = 1 ] && echo "waiting for port $port (another run?)"; sleep 0.2; done
	listens $port && { echo "port $port is in use"; exit 1; }
done

RUN=${RUN_DIR:-/tmp/extractors-run}
rm -rf "$RUN" && mkdir -p "$RUN" || exit 1
RUN=$(realpath "$RUN") && INSTALL=$RUN/install && REG=$RUN/registry
mkdir -p "$REG/LocalMachine/software/frog/extractors/pass"
cp -r "$ROOT/stubs/sample" "$INSTALL"
echo "<values><value name=\"InstPath\" type=\"string\">$INSTALL/</value></values>" \
	> "$REG/LocalMachine/software/frog/extractors/pass/values.xml"

PIDS=()
trap 'for p in "${PIDS[@]}"; do kill "$p" 2>/dev/null; done' EXIT
if [ -z "${NO_SQL:-}" ]; then
	mono "$ROOT/stubs/SqlServer/bin/Debug/net48/SqlServer.exe" --port 14330 --user U --password P \
		--database "$RUN/school.db" --seed "$ROOT/stubs/SqlServer/school.sql" > "$RUN/sqlserver.log" 2>&1 &
	PIDS+=($!)
fi
mono "$ROOT/stubs/Platform/bin/Debug/net48/Platform.exe" --port 8480 --https-port 8443 \
	--state "$RUN/platform" --seed "$ROOT/stubs/Platform" > "$RUN/platform.log" 2>&1 &
PIDS+=($!)

ports="8480 8443"; [ -z "${NO_SQL:-}" ] && ports="14330 $ports"
for port in $ports; do
	for i in $(seq 100); do
		listens $port && break
		[ $i = 100 ] && { echo "stand-in on port $port did not start; see $RUN/*.log"; exit 1; }
		sleep 0.2
	done
done
for p in "${PIDS[@]}"; do kill -0 "$p" 2>/dev/null || { echo "a stand-in stopped; see $RUN/*.log"; exit 1; }; done

MONO_IOMAP=all MONO_REGISTRY_PATH=$REG mono --debug "$PROGRAM" "$@"
rc=$?
echo "--- exit code $rc"
echo "install folder (InstPath): $INSTALL/"
echo "extract files:             $INSTALL/Extracts/"
echo "logs:                      $INSTALL/Logs/"
echo "platform state:            $RUN/platform/ (received files under extracts/<guid>/, uploads.txt, extracts.txt, exceptions.txt)"
echo "stand-in output:           $RUN/sqlserver.log $RUN/platform.log"
exit $rc
