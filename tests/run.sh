#!/usr/bin/env bash
# The README's test command: builds the tests and runs them in groups, each group in its own test host. Under Mono a
# request from a test now and then never completes (the server has answered and closed the connection, the completion
# is lost), which stalls the whole host: a group that stalls or fails is stopped and run once more in a fresh host.
# A test may take up to 7 minutes (the card test that opens every section of two structures takes about 4).
set -uo pipefail
cd "$(dirname "$0")/.."
dotnet build tests/AisTests.csproj -nologo -v q || exit 1

# classes that open the client's window or start a server copy on its port (one client domain per test host; ReportTests and WebServerTests with the others: alone their host stalls), then all the others
windows=(ClientTests FotoTests FotoBookTests AdminWindowTests ReportWindowTests LoadCapacityWindowTests IssoListWindowTests IssoCardWindowTests IssoCalcWindowTests QueryWindowTests ImportExportScreenTests RepairsWindowTests ImportExportWizardTests IssoCreationWindowTests BandedSectionsWindowTests ChangesRequestWindowTests IssoSectionsWindowTests)
rest=""
for c in "${windows[@]}"; do rest+="${rest:+&}FullyQualifiedName!~AisTests.$c"; done
groups=("$rest")
for c in "${windows[@]}"; do groups+=("FullyQualifiedName~AisTests.$c"); done

status=0
for filter in "${groups[@]}"; do
  for try in 1 2; do
    timeout 900 dotnet test tests/AisTests.csproj --no-build -nologo --filter "$filter" \
      --blame-hang --blame-hang-timeout 420s --blame-hang-dump-type none && break
    # the retry starts without the failed try's programs and database sessions (a statement waiting on a lock keeps its slot
    # after its client has gone; the sessions are listed first)
    pkill -f "$PWD/.*(AisServerService|WebServer|ExportCentral)\.exe" || true
    runuser -u postgres -- psql -qAt -d postgres -c "select count(*), current_setting('max_connections'), datname, usename, state, wait_event, left(replace(query, E'\n', ' '), 100) from pg_stat_activity where backend_type = 'client backend' group by 3, 4, 5, 6, 7" || true
    runuser -u postgres -- psql -qAt -d postgres -c "select pg_terminate_backend(pid) from pg_stat_activity where datname = 'ais7'" >/dev/null || true
    sleep 2
    [ $try = 2 ] && status=1
  done
done
rm -rf tests/TestResults
exit $status
