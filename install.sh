#!/usr/bin/env bash
# Installs the Debian packages this project needs (see README.md). Quiet when all are present.
set -euo pipefail

PKGS="mono-devel libgdiplus xvfb xauth gcc make xdg-utils"

missing=""
for p in $PKGS; do
    status=$(dpkg -s "$p" 2>/dev/null | sed -n 's/^Status: //p' || true)
    [ "$status" = "install ok installed" ] || missing="$missing $p"
done
[ -z "$missing" ] && exit 0

if [ "$(id -u)" -eq 0 ]; then
    SUDO=""
elif command -v sudo >/dev/null 2>&1; then
    SUDO="sudo"
else
    echo "install.sh: missing packages:$missing; run as root (sudo not found)" >&2
    exit 1
fi

echo "install.sh: installing$missing"
$SUDO apt-get update
$SUDO env DEBIAN_FRONTEND=noninteractive apt-get install -y $missing
