#!/usr/bin/env bash
# A local OpenSSH server for the Ssh library's tests and tries: `start` creates the user sshtest
# (password sshtest-pw) and runs sshd on 127.0.0.1:22222 with its own host key and config in
# /tmp/ssh-test; `stop` stops that sshd by its PID and removes the user. Needs root.
set -eu
dir=/tmp/ssh-test
case "${1:-}" in
start)
  mkdir -p "$dir" /run/sshd
  [ -f "$dir/host_ed25519" ] || ssh-keygen -q -t ed25519 -N '' -f "$dir/host_ed25519"
  id sshtest >/dev/null 2>&1 || useradd -m -s /bin/bash sshtest
  echo 'sshtest:sshtest-pw' | chpasswd
  cat > "$dir/sshd_config" <<CONF
Port 22222
ListenAddress 127.0.0.1
HostKey $dir/host_ed25519
PasswordAuthentication yes
KbdInteractiveAuthentication yes
UsePAM yes
AllowUsers sshtest
Subsystem sftp internal-sftp
PidFile $dir/sshd.pid
CONF
  /usr/sbin/sshd -f "$dir/sshd_config" -E "$dir/sshd.log"
  for _ in 1 2 3 4 5 6 7 8 9 10; do [ -s "$dir/sshd.pid" ] && break; sleep 0.2; done ;;
stop)
  [ -s "$dir/sshd.pid" ] && kill "$(cat "$dir/sshd.pid")" || true
  rm -f "$dir/sshd.pid"
  userdel -r sshtest 2>/dev/null || true ;;
*) echo "usage: $0 start|stop" >&2; exit 2 ;;
esac
