#!/usr/bin/env bash
# Starts the game: the quiz server stand-in in the background on 127.0.0.1:${QUIZ_PORT:-5080}, then the
# example with http_proxy pointed at it, reading typed lines from standard input; the server stops when the example ends.
set -e
cd "$(dirname "$0")"
port=${QUIZ_PORT:-5080}
dotnet build example/Example.csproj -v q -nologo >&2
dotnet build stubs/QuizServer/QuizServer.csproj -v q -nologo >&2
dotnet stubs/QuizServer/bin/Debug/net10.0/QuizServer.dll "http://127.0.0.1:$port" &
server=$!
trap 'kill $server' EXIT
for _ in $(seq 50); do (exec 3<>/dev/tcp/127.0.0.1/$port) 2>/dev/null && break || sleep 0.2; done
http_proxy="http://127.0.0.1:$port" no_proxy= NO_PROXY= dotnet example/bin/Debug/net10.0/Example.dll
