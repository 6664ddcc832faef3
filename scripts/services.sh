# Sourced by tests/run.sh and run.sh: starts what DSM needs on this machine and stops it again.
# - RabbitMQ, which Mono's System.Messaging uses as MSMQ;
# - the SQL Server stand-in (stubs/SqlServer) on 127.0.0.1:14330, the port of DSMConnection;
# - the DSM/DMZ web-service stand-in (stubs/DSMService) on 127.0.0.1:8085;
# - the registry keys an installed SQL Server and .NET 3.5 set (Mono keeps HKLM in /etc/mono/registry);
# - $DSM_LAUNCHER, a copy of the Mono runtime named DSM: a program run through it has the process name
#   DSM, as DSM.exe has on Windows, so Program.Main's check for a running copy finds it.
ROOT=$(cd "$(dirname "${BASH_SOURCE[0]}")/.." && pwd)
STATE=${DSM_STATE:-$ROOT/.state}
export MONO_MESSAGING_PROVIDER=Mono.Messaging.RabbitMQ.RabbitMQMessagingProvider,Mono.Messaging.RabbitMQ
export MONO_IOMAP=all
export DSM_LAUNCHER=$STATE/DSM

wait_port() {
  for _ in $(seq 1 120); do
    (exec 3<>"/dev/tcp/127.0.0.1/$1") 2>/dev/null && return 0
    sleep 0.5
  done
  echo "nothing listens on port $1" >&2; return 1
}

services_up() {
  mkdir -p "$STATE"
  cp "$(readlink -f "$(command -v mono)")" "$DSM_LAUNCHER"
  rabbitmqctl -q status >/dev/null 2>&1 || service rabbitmq-server start >/dev/null
  rabbitmqctl -q await_startup >/dev/null 2>&1 || true
  dotnet build "$ROOT/stubs/SqlServer" -nologo -v q -o "$STATE/bin/sql" 2>&1 | grep -E " error " || true
  dotnet build "$ROOT/stubs/DSMService" -nologo -v q -o "$STATE/bin/dsmservice" 2>&1 | grep -E " error " || true
  dotnet "$STATE/bin/sql/SqlServer.dll" --port 14330 --data "$STATE/sql" \
    --schema "$ROOT/BelraTix/run/setup/Populate DB Tables.sql" > "$STATE/sql.log" 2>&1 &
  echo $! > "$STATE/sql.pid"
  dotnet "$STATE/bin/dsmservice/DSMService.dll" --port 8085 --data "$STATE/dsmservice" > "$STATE/dsmservice.log" 2>&1 &
  echo $! > "$STATE/dsmservice.pid"
  wait_port 14330 && wait_port 8085
  cat > "$STATE/registry.csx" <<'CSX'
Microsoft.Win32.Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Microsoft\MSSQLServer\MSSQLServer").SetValue("CurrentVersion", "9.00");
Microsoft.Win32.Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Microsoft\NET Framework Setup\NDP\v3.5").SetValue("Install", 1);
CSX
  csharp "$STATE/registry.csx"
}

services_down() {
  for p in sql dsmservice; do
    [ -f "$STATE/$p.pid" ] && kill "$(cat "$STATE/$p.pid")" 2>/dev/null
    rm -f "$STATE/$p.pid"
  done
  return 0
}
