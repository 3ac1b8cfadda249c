#!/usr/bin/env bash
# Installs what the build, the tests and the start need: Debian's Mono class libraries, Xvfb,
# MariaDB, and a 32-bit Mono runtime unpacked into /opt/mono32 (the program is built for x86).
# Quick to re-run once everything is in place.
set -euo pipefail
case "$(uname -m)" in
  x86_64) arch=i386 ;;
  aarch64) arch=armhf ;;
  *) echo "setup: unsupported machine $(uname -m)" >&2; exit 1 ;;
esac
MONO32=/opt/mono32
libs="libc6 libcairo2 libexif12 libfontconfig1 libgif7 libglib2.0-0 libharfbuzz0b libjpeg62-turbo
  libpango-1.0-0 libpangocairo-1.0-0 libpng16-16 libtiff6 libx11-6 libxrender1 libxext6
  libgssapi-krb5-2 zlib1g"
need=""
for p in mono-devel libmono-system-windows-forms4.0-cil xvfb xauth mariadb-server; do
  dpkg -s "$p" >/dev/null 2>&1 || need="$need $p"
done
for p in $libs; do
  dpkg -s "$p:$arch" >/dev/null 2>&1 || need="$need $p:$arch"
done
if [ -n "$need" ] || [ ! -x "$MONO32/usr/bin/mono-sgen" ]; then
  dpkg --print-foreign-architectures | grep -qx "$arch" || dpkg --add-architecture "$arch"
  apt-get update -q
fi
if [ -n "$need" ]; then
  DEBIAN_FRONTEND=noninteractive apt-get install -y -q $need
fi
if [ ! -x "$MONO32/usr/bin/mono-sgen" ]; then
  tmp=$(mktemp -d)
  (cd "$tmp" && apt-get download mono-runtime-sgen:$arch mono-runtime-common:$arch \
      libmonosgen-2.0-1:$arch libgdiplus:$arch)
  mkdir -p "$MONO32"
  for deb in "$tmp"/*.deb; do dpkg -x "$deb" "$MONO32"; done
  rm -rf "$tmp"
fi
if [ ! -f "$MONO32/config" ]; then
  sed "s|\$mono_libdir|$MONO32/usr/lib|g" "$MONO32/etc/mono/config" > "$MONO32/config"
fi
