#!/usr/bin/env bash
# Local test signing, the way a release build is signed, with Mono's tools:
# makes a test root certificate and a code-signing certificate issued by it (once, into stubs/signing/out,
# which git ignores; its subject is the local certificate's name that VerifySign tells apart), trusts the root in the user's Mono Trust store (certmgr), Authenticode-signs Setup.exe
# (cert2spc, signcode) and signs the run's XML data (version description, option descriptions) with an
# enveloped XmlDsig signature by the same certificate (SignXml). Nothing of it is kept in the repository.
# Usage: stubs/signing/sign.sh [Setup output folder]   (default: Setup's bin/Debug)
set -euo pipefail
here="$(cd "$(dirname "$0")" && pwd)"
setup_dir="$(cd "${1:-$here/../../DRAVEVIO/src/SolbeBex/Installer/Setup/bin/Debug}" && pwd)"
out="$here/out"
mkdir -p "$out"
cd "$out"

while [ ! -f sign.pfx ] || [ ! -f sign.spc ]; do
  rm -f root.* sign.* pfx.pass
  head -c 24 /dev/urandom | base64 | tr -dc 'A-Za-z0-9' > pfx.pass
  makecert -r -n "CN=DRAVEVIO Test Root" -cy authority -sv root.pvk root.cer >/dev/null
  makecert -n "CN=DABCertDRAVEVIO" -iv root.pvk -ic root.cer -cy end -eku 1.3.6.1.5.5.7.3.3 \
    -sv sign.pvk -p12 sign.pfx "$(cat pfx.pass)" sign.cer >/dev/null
  # A new pair is made when Mono loads makecert's key without its private key (a private value shorter
  # than its full length, about one key in a hundred: SignXml would have no signing key) or when openssl
  # can't read makecert's certificate (a serial number with a leading zero byte, about one in three hundred).
  [ "$(csharp -e 'new System.Security.Cryptography.X509Certificates.X509Certificate2("sign.pfx",
    System.IO.File.ReadAllText("pfx.pass"), System.Security.Cryptography.X509Certificates.X509KeyStorageFlags.Exportable).HasPrivateKey')" = true ] || continue
  # makecert writes only the .pfx when -p12 is given: the certificate is taken from it for the .spc.
  openssl pkcs12 -in sign.pfx -passin "file:pfx.pass" -nokeys -clcerts | openssl x509 -outform DER -out sign.cer || continue
  cert2spc sign.cer sign.spc >/dev/null
done
certmgr -add -c Trust root.cer >/dev/null

signcode -spc sign.spc -v sign.pvk -a sha1 -\$ commercial "$setup_dir/Setup.exe" >/dev/null
rm -f "$setup_dir/Setup.exe.bak"

signxml="$here/SignXml/bin/Debug/SignXml.exe"
[ -f "$signxml" ] || dotnet build "$here/SignXml/SignXml.csproj" -nologo -v q >/dev/null
mapfile -t xml < <(find "$setup_dir" -maxdepth 1 -name VersionCheck.xml; \
  find "$setup_dir/OptionDescriptions" -type f \( -name '*.OptionSetDesc' -o -name '*.OptionDesc' -o -name '*.AddnOptionSetDesc' \) 2>/dev/null)
mono "$signxml" sign.pfx pfx.pass "${xml[@]}"
echo "Signed $setup_dir/Setup.exe with $(openssl x509 -inform DER -in sign.cer -noout -subject)"
