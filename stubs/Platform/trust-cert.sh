#!/bin/sh
# Stands in for the learning-platform server's https certificate: makes a self-signed certificate for 127.0.0.1 /
# localhost, installs it where Mono's HttpListener looks for the https port's certificate, and makes the machine
# (system store and Mono's store) trust it, so a Mono HttpWebRequest to https://127.0.0.1:<port>/ succeeds.
# Usage (as root): stubs/Platform/trust-cert.sh [https port ...]     (default port 8443)
# Mono's HttpListener reads <XDG_CONFIG_HOME or ~/.config>/.mono/httplistener/<port>.cer (DER) and <port>.pvk of the
# user that runs Platform.exe: run this with that user's HOME (root's, in .ci/run). Mono's TLS (BoringSSL) matches the
# host name against DNS names only, so 127.0.0.1 is a DNS name in subjectAltName as well as an IP address.
set -e
[ $# -gt 0 ] || set -- 8443
work=$(mktemp -d)
trap 'rm -rf "$work"' EXIT

# Mono hands the listener's key to its TLS library as DER with each private number padded to full length,
# which that library refuses where the padding leaves a needless leading zero byte: such a key is made again.
# openssl -text lists a number's minimal DER bytes; fewer than the full length means a needless zero.
full_length() {
	openssl rsa -in "$1" -text -noout | awk '
		/^[A-Za-z0-9]+:$/ { name = $1; next }
		/^ / { gsub(/[ \t]/, ""); hex[name] = hex[name] $0; next }
		{ name = "" }
		END {
			split("privateExponent 256 prime1 128 prime2 128 exponent1 128 exponent2 128 coefficient 128", w, " ")
			for (i = 1; i < 12; i += 2) {
				h = hex[w[i] ":"]; sub(/:$/, "", h)
				if (split(h, b, ":") < w[i + 1]) exit 1
			}
		}'
}
until openssl req -x509 -newkey rsa:2048 -nodes -days 3650 -sha256 \
	-keyout "$work/key.pem" -out "$work/cert.pem" -subj "/CN=127.0.0.1" \
	-addext "subjectAltName=IP:127.0.0.1,DNS:127.0.0.1,DNS:localhost" \
	-addext "basicConstraints=critical,CA:TRUE" \
	-addext "keyUsage=critical,digitalSignature,keyEncipherment,keyCertSign" \
	-addext "extendedKeyUsage=serverAuth" 2>/dev/null && full_length "$work/key.pem"; do :; done

listener="${XDG_CONFIG_HOME:-$HOME/.config}/.mono/httplistener"
mkdir -p "$listener"
for port in "$@"; do
	openssl x509 -in "$work/cert.pem" -outform DER -out "$listener/$port.cer"
	openssl rsa -in "$work/key.pem" -outform PVK -pvk-none -out "$listener/$port.pvk" 2>/dev/null
	chmod 600 "$listener/$port.pvk"
	echo "listener certificate for port $port: $listener/$port.cer, $listener/$port.pvk"
done

# trusted by the system store and, through cert-sync, by Mono's machine store
mkdir -p /usr/local/share/ca-certificates
cp "$work/cert.pem" /usr/local/share/ca-certificates/platform-stand-in.crt
update-ca-certificates >/dev/null
cert-sync --quiet /etc/ssl/certs/ca-certificates.crt
echo "trusted: /usr/local/share/ca-certificates/platform-stand-in.crt"
