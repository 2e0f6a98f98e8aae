#!/bin/bash
# Builds the site and brings up, on this machine: MariaDB (loading db/ when the database is
# empty), the SQL Server stand-in, the mail sink (run/mail/new), the SLS and report service
# stand-ins, the MQTT broker and the devices' stand-in, fastcgi-mono-server4 and nginx on
# 127.0.0.1:8080.
set -e
cd "$(dirname "$0")"
ROOT="$(pwd)"
mkdir -p run
export MONO_IOMAP=all

dotnet build FleetTracking.csproj -nologo -v q
dotnet build stubs/SqlServer -c Release -nologo -v q
dotnet build stubs/Services -nologo -v q

if ! mariadb-admin -u root status >/dev/null 2>&1; then
    service mariadb start >/dev/null || (mysqld_safe >run/mariadb.log 2>&1 &)
    for i in $(seq 30); do mariadb-admin -u root status >/dev/null 2>&1 && break; sleep 1; done
fi
if ! mariadb -u root -e "SELECT 1 FROM fleet.Users LIMIT 1" >/dev/null 2>&1; then
    bash db/load.sh
fi

pkill -f "stubs/SqlServer/bin/Release" || true
nohup dotnet stubs/SqlServer/bin/Release/net10.0/SqlServer.dll \
    --mysql "Server=127.0.0.1;User ID=fleet;Password=fleet;Database=fleet" >run/sqlserver.log 2>&1 &

pkill -f "aiosmtpd -n -l 127.0.0.1:2525" || true
mkdir -p run/mail/tmp run/mail/new run/mail/cur
nohup /usr/bin/python3 -m aiosmtpd -n -l 127.0.0.1:2525 -c aiosmtpd.handlers.Mailbox run/mail >run/mail.log 2>&1 &

pkill -f "stubs/Services/bin" || true
nohup mono stubs/Services/bin/Debug/net48/Services.exe >run/services.log 2>&1 &

# The MQTT broker the SendCommands page publishes device commands to (Debian's mosquitto), and the
# devices' stand-in that answers them into the database (stubs/Device).
pkill -f "mosquitto -c $ROOT/run/mosquitto.conf" && sleep 1 || true
printf 'listener 1883 127.0.0.1\nallow_anonymous true\n' > run/mosquitto.conf
nohup mosquitto -c "$ROOT/run/mosquitto.conf" >run/mosquitto.log 2>&1 &
pkill -f "device.py --broker 127.0.0.1:1883 " || true
nohup /usr/bin/python3 stubs/Device/device.py --broker 127.0.0.1:1883 --db fleet >run/device.log 2>&1 &

pkill -f fastcgi-mono-server4 || true
# The old server must have let go of its port before the new one listens.
for i in $(seq 20); do pgrep -f fastcgi-mono-server4 >/dev/null || break; sleep 0.5; done
# Nor may its closed connections still hold the port (TIME_WAIT, up to a minute after a test run).
for i in $(seq 70); do grep -q '^ *[0-9]*: [0-9A-F]*:2328 ' /proc/net/tcp || break; sleep 1; done
# Mono keeps the configuration of 100 site paths by default; past that many evictions it restarts the
# site, which loses every session.
MONO_ASPNET_WEBCONFIG_CACHESIZE=5000 nohup fastcgi-mono-server4 /applications=/:"$ROOT/web" /socket=tcp:127.0.0.1:9000 >run/fastcgi.log 2>&1 &
if [ -f run/nginx.pid ]; then nginx -p "$ROOT/" -c "$ROOT/nginx.conf" -s stop 2>/dev/null || true; sleep 1; fi
nginx -p "$ROOT/" -c "$ROOT/nginx.conf"

for i in $(seq 60); do
    curl -sf -o /dev/null http://127.0.0.1:8080/Login.aspx && break
    sleep 1
done
echo "Fleet tracking is up: http://127.0.0.1:8080/Login.aspx"
echo "User: admin  Password: Admin@123"
