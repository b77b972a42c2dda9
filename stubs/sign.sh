#!/usr/bin/env bash
# Test signer, made at run time and never committed: a throwaway root and a code-signing
# certificate whose common name is one in CertificatesHelper.CN_BRIVERIA_List. Signs a copy of
# IN as OUT and trusts the root only in the Mono store under this run's own $HOME.
# Usage: stubs/sign.sh IN OUT
set -euo pipefail
in=$1 out=$2
dir=$(mktemp -d)
trap 'rm -rf "$dir"' EXIT
cd "$dir"
openssl req -x509 -newkey rsa:2048 -nodes -keyout ca.key -out ca.crt -days 2 -subj "/CN=Launcher Test Root" \
    -addext "basicConstraints=critical,CA:TRUE" -addext "keyUsage=critical,keyCertSign,cRLSign" 2>/dev/null
openssl req -newkey rsa:2048 -nodes -keyout sign.key -out sign.csr -subj "/CN=BRIVERIA COMPUTER INC." 2>/dev/null
printf 'basicConstraints=CA:FALSE\nkeyUsage=digitalSignature\nextendedKeyUsage=codeSigning\n' > ext.cnf
openssl x509 -req -in sign.csr -CA ca.crt -CAkey ca.key -CAcreateserial -out sign.crt -days 2 -extfile ext.cnf 2>/dev/null
osslsigncode sign -certs sign.crt -key sign.key -h sha256 -in "$in" -out "$out" >/dev/null
certmgr -add -c Trust ca.crt >/dev/null
