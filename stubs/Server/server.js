// Stand-in for the game's server: a plain stand-in of its backend (JSON over HTTP), its socket.io messaging and
// its UDP relay, written from what the game's client code sends and reads. It is not the real service: state is
// kept in memory and every answer is computed from what it is sent. /purchase/validate never validates.
// Settings: PORT (default 3000) is the HTTP + socket.io port and the UDP port; SHEETS_DIR (default
// src/Resources/Documents) is the folder of the data sheets that /info_files lists and /sheets/NAME serves.
// One log line per request or event handled.
'use strict';
const http = require('http');
const dgram = require('dgram');
const fs = require('fs');
const path = require('path');
const crypto = require('crypto');
const { Server } = require('socket.io');

const PORT = parseInt(process.env.PORT || '3000', 10);
const SHEETS_DIR = process.env.SHEETS_DIR || path.join(__dirname, '..', '..', 'src', 'Resources', 'Documents');

const players = new Map();   // player_id -> { stats, gold_rewards, diamond_rewards, purchases }
const accounts = new Map();  // lower-cased login name -> { login_name, password, email, player_id, token, save }
const friends = new Map();   // login name -> Set of friends' login names
const requests = new Map();  // login name -> Set of login names it has asked to be friends
const sockets = new Map();   // login name -> socket.io socket
const udpPeers = new Map();  // login name -> { address, port }
const rooms = new Map();     // room id -> { id, options, members: [login names], host }
let nextId = 1;

function log(what, body, result) {
  const short = JSON.stringify(body, (k, v) => typeof v === 'string' && v.length > 120 ? v.slice(0, 40) + `...(${v.length} chars)` : v);
  console.log(`${new Date().toISOString()} ${what} ${short === undefined ? '' : short}${result ? ' -> ' + result : ''}`);
}
const utc = d => d.toISOString().slice(0, 19);  // read by DateTime.TryParse
const stamp = () => utc(new Date()) + 'Z';      // Message.GetTimestamp's exact format
const setOf = (map, key) => { if (!map.has(key)) map.set(key, new Set()); return map.get(key); };
const fail = (code, message, extra) => Object.assign({ _error: { http_code: code, message } }, extra);
const account = name => accounts.get(String(name || '').toLowerCase());
const stats = acc => (acc && players.has(acc.player_id) && players.get(acc.player_id).stats) || {};
const roomOf = name => [...rooms.values()].find(r => r.members.includes(name));
const status = name => roomOf(name) ? 'party' : sockets.has(name) ? 'online' : 'offline';
const userInfo = name => ({ login_name: name, facebook_id: '', facebook_name: '', boss_trophies: stats(account(name)).boss_trophies || 0 });
const friendInfo = name => Object.assign(userInfo(name), { status: status(name) });

// Messaging: one 'message' payload to a login name that is connected.
function push(to, type, from, data, room) {
  const socket = sockets.get(to);
  if (!socket) return;
  const payload = { to, from, type, timestamp: stamp(), data };
  if (room) payload.room = room;
  log(`  push message to ${to}`, payload);
  socket.emit('message', payload);
}
const pushFriends = (name, type, data) => setOf(friends, name).forEach(f => push(f, type, name, data));

function player(id) {
  if (!players.has(id)) players.set(id, { stats: {}, gold_rewards: 0, diamond_rewards: 0, purchases: [] });
  return players.get(id);
}
// Each log-in gives the account a new token, so the device that held the old one is asked to log in again (401).
function login(acc) {
  acc.token = crypto.randomBytes(16).toString('hex');
  return { player_id: acc.player_id, login_name: acc.login_name, auth_token: acc.token, email: acc.email, facebook_id: '' };
}
function keepSave(acc, saveFile, trophies) {
  acc.save = { save_file: saveFile, boss_trophies: trophies || 0, upload_time: utc(new Date()) };
}

// Backend paths that need no login: (body) -> answer.
const open = {
  '/server_time': () => ({ server_time: utc(new Date()) }),
  '/player/register': () => {
    const id = 'p' + (nextId++);
    player(id);
    return { player_id: id };
  },
  '/player/sync': body => {
    const p = player(body.player_id);
    p.stats = body;
    return { all_purchases: p.purchases.join(','), gold_rewards: p.gold_rewards, diamond_rewards: p.diamond_rewards };
  },
  '/player/validate_crown_boss': body => ({ valid: players.has(body.player_id) }),
  '/purchase/validate': body => ({ purchase_valid: false, all_purchases: player(body.player_id).purchases.join(',') }),
  '/info_files': (body, req) => {
    const answer = {};
    for (const file of fs.readdirSync(SHEETS_DIR).filter(f => f.endsWith('.json'))) {
      const name = path.basename(file, '.json');
      const text = fs.readFileSync(path.join(SHEETS_DIR, file), 'utf8').replace(/^\uFEFF/, '');
      answer[name] = { hash: crypto.createHash('md5').update(text, 'utf8').digest('hex'), url: `http://${req.headers.host}/sheets/${name}` };
    }
    return answer;
  },
  '/support/report_crash': () => ({}),
  '/support/report_feedback': () => ({}),
  '/support/recover_account': body => [...accounts.values()].some(a => body.email && a.email === body.email) ? {} : fail(404, 'No account has this e-mail'),
  '/account/register': body => {
    if (account(body.login_name)) return fail(409, 'This login name is taken');
    const acc = { login_name: body.login_name, password: body.password, email: body.email || '', player_id: body.player_id };
    keepSave(acc, body.save_file, body.boss_trophies);
    accounts.set(acc.login_name.toLowerCase(), acc);
    return login(acc);
  },
  '/account/login': body => {
    const acc = account(body.login_name);
    if (!acc) return fail(404, 'No account has this login name');
    if (acc.password !== body.password) return fail(403, 'Wrong password');
    acc.player_id = body.player_id || acc.player_id;
    return login(acc);
  },
  '/account/recover_stats': body => {
    const acc = account(body.login_name);
    if (!acc) return fail(404, 'No account has this login name');
    if (acc.password !== body.password) return fail(403, 'Wrong password');
    return { boss_trophies: acc.save.boss_trophies, upload_time: acc.save.upload_time };
  },
  '/account/recover': body => {
    const acc = account(body.login_name);
    if (!acc) return fail(404, 'No account has this login name');
    if (acc.password !== body.password) return fail(403, 'Wrong password');
    return Object.assign(login(acc), { save_file: acc.save.save_file });
  },
};

// Backend paths for a logged-in account (Authorization: token ...): (body, account) -> answer.
const signedIn = {
  '/account/edit': (body, acc) => {
    if (body.new_password) acc.password = body.new_password;
    acc.email = body.email || '';
    return {};
  },
  '/account/save': (body, acc) => { keepSave(acc, body.content, body.boss_trophies); return {}; },
  '/friends/list': (body, acc) => {
    const me = acc.login_name;
    const received = [...accounts.values()].map(a => a.login_name).filter(n => setOf(requests, n).has(me));
    return { friends: [...setOf(friends, me)].map(friendInfo), requests_received: received.map(userInfo), requests_send: [...setOf(requests, me)].map(userInfo) };
  },
  '/friends/request': (body, acc) => {
    const me = acc.login_name, other = account(body.login_name);
    if (!other) return fail(404, 'No player has this name', { friend: { login_name: body.login_name } });
    const them = other.login_name;
    if (them === me || setOf(friends, me).has(them) || setOf(requests, me).has(them)) return fail(409, 'Already asked', { friend: userInfo(them) });
    if (setOf(friends, me).size >= 50) return fail(405, 'Too many friends', { friend: userInfo(them) });
    setOf(requests, me).add(them);
    push(them, 'friend_request', me, userInfo(me));
    return { friend: userInfo(them) };
  },
  '/friends/request/accept': (body, acc) => {
    const me = acc.login_name, other = account(body.login_name), them = other ? other.login_name : body.login_name;
    const added = !!other && setOf(requests, them).delete(me);
    if (added) {
      setOf(friends, me).add(them);
      setOf(friends, them).add(me);
      setOf(requests, me).delete(them);
      push(them, 'friend_added', me, Object.assign(userInfo(me), { status: status(me) }));
    }
    return { login_name: them, added, friend_status: status(them) };
  },
  '/friends/request/remove': (body, acc) => {
    const me = acc.login_name, other = account(body.login_name), them = other ? other.login_name : body.login_name;
    if (setOf(requests, them).delete(me) | setOf(requests, me).delete(them)) push(them, 'friend_request_removed', me, {});
    return { login_name: them };
  },
  '/friends/remove': (body, acc) => {
    const me = acc.login_name, other = account(body.login_name), them = other ? other.login_name : body.login_name;
    if (setOf(friends, me).delete(them) | setOf(friends, them).delete(me)) push(them, 'friend_removed', me, {});
    return { login_name: them };
  },
  '/friends/info': body => {
    const s = stats(account(body.login_name));
    return { level: s.level || 0, boss_kills: s.boss_kills || 0, bonus_earn_rate: s.bonus_earn_rate || 0, maps_unlocked: s.maps_unlocked || 0, weapons: s.weapons || 0 };
  },
};

function answer(req, body) {
  const route = req.url.split('?')[0];
  if (open[route]) return open[route](body, req);
  if (!signedIn[route]) return null;
  const auth = (req.headers.authorization || '').replace(/^token /, '');
  const acc = [...accounts.values()].find(a => auth && a.token === auth);
  return acc ? signedIn[route](body, acc) : fail(401, 'Please log in again');
}

const server = http.createServer((req, res) => {
  let raw = '';
  req.on('data', chunk => raw += chunk);
  req.on('end', () => {
    const route = req.url.split('?')[0];
    if (req.method === 'GET' && route.startsWith('/sheets/')) {
      const file = path.join(SHEETS_DIR, path.basename(decodeURIComponent(route.slice(8))) + '.json');
      log(`GET ${route}`);
      if (!fs.existsSync(file)) { res.writeHead(404); return res.end(); }
      res.writeHead(200, { 'Content-Type': 'application/json; charset=utf-8' });
      return res.end(fs.readFileSync(file, 'utf8').replace(/^\uFEFF/, ''));
    }
    let body = {};
    try { body = raw ? JSON.parse(raw) : {}; } catch (e) { body = {}; }
    const reply = answer(req, body);
    log(`${req.method} ${route}`, body, reply === null ? '404' : reply._error && `${reply._error.http_code} ${reply._error.message}`);
    if (reply === null) { res.writeHead(404); return res.end(); }
    res.writeHead(200, { 'Content-Type': 'application/json' });
    res.end(JSON.stringify(reply));
  });
});

// Messaging: identity is the login name sent with 'login'.
const io = new Server(server);

function leave(socket, room, type) {
  const name = socket.data.name;
  room.members = room.members.filter(m => m !== name);
  room.members.forEach(m => push(m, type, name, { room: room.id }, room.id));
  if (room.options.notifyFriends == 1) pushFriends(name, 'friend_leave_room', { status: status(name) });
  if (room.members.length === 0) rooms.delete(room.id);
  else if (room.host === name && room.options.useHost == 1) {
    room.host = room.options.host = room.members[0];
    room.members.forEach(m => push(m, 'change_host', name, { host: room.host }, room.id));
  }
}

function join(socket, room, from) {
  room.members.push(from);
  room.members.filter(m => m !== from).forEach(m => push(m, 'join_room', from, userInfo(from), room.id));
  if (room.options.notifyFriends == 1) pushFriends(from, 'friend_join_room', { status: 'party' });
  socket.emit('joinRoom', { room: room.id, from, type: 'join_room', timestamp: stamp(), data: { joined: true, options: room.options, users: room.members.map(userInfo) } });
}

function newRoom(from, options) {
  const room = { id: 'room' + (nextId++), options: Object.assign({}, options), members: [], host: null };
  if (room.options.useHost == 1) room.host = room.options.host = from;
  rooms.set(room.id, room);
  return room;
}

io.on('connection', socket => {
  const on = (event, handler) => socket.on(event, payload => { log(`socket ${event}`, payload); handler(payload || {}); });
  on('login', p => {
    const name = socket.data.name = p.login_name;
    sockets.set(name, socket);
    socket.emit('login', { login_name: name, type: 'login', timestamp: stamp() });
    pushFriends(name, 'friend_online', { status: status(name) });
  });
  on('sendMessage', p => { if (sockets.has(p.to)) sockets.get(p.to).emit('message', p); });
  on('sendRoomMessage', p => relay(socket.data.name, p, (to, msg) => sockets.has(to) && sockets.get(to).emit('message', msg)));
  on('createRoom', p => {
    const from = socket.data.name, old = roomOf(from);
    if (old) leave(socket, old, 'leave_room');
    const room = newRoom(from, p.data || {});
    room.members.push(from);
    if (room.options.notifyFriends == 1) pushFriends(from, 'friend_join_room', { status: 'party' });
    socket.emit('createRoom', { room: room.id, from, type: 'create_room', timestamp: stamp(), data: room.options });
  });
  on('joinRoom', p => {
    const room = rooms.get(p.room), data = p.data || {};
    if (!room || room.members.length >= (room.options.maxUsers || Infinity) || (room.options.password && room.options.password !== data.password)) {
      return socket.emit('joinRoom', { room: p.room, type: 'join_room', timestamp: stamp(), data: { joined: false } });
    }
    if (!room.members.includes(socket.data.name)) join(socket, room, socket.data.name);
  });
  on('joinRandomRoom', p => {
    const options = p.data || {};
    const room = [...rooms.values()].find(r => r.options.type === options.type && !r.options.password && r.members.length < (r.options.maxUsers || Infinity)) || newRoom(socket.data.name, options);
    join(socket, room, socket.data.name);
  });
  on('leaveRoom', p => {
    const room = rooms.get(p.room);
    if (room && room.members.includes(socket.data.name)) leave(socket, room, 'leave_room');
    socket.emit('leaveRoom', { room: p.room, type: 'leave_room', timestamp: stamp() });
  });
  socket.on('disconnect', reason => {
    const name = socket.data.name;
    log('socket disconnect', { login_name: name, reason });
    if (!name || sockets.get(name) !== socket) return;
    const room = roomOf(name);
    if (room) leave(socket, room, 'disconnected_from_room');
    sockets.delete(name);
    udpPeers.delete(name);
    pushFriends(name, 'friend_offline', { status: 'offline' });
  });
});

// A room message goes to one member (to = a login name) or to every other member (to = the room id).
function relay(from, p, send) {
  const room = rooms.get(p.room);
  if (!room || !room.members.includes(from)) return;
  room.members.filter(m => m !== from && (p.to === room.id || p.to === m)).forEach(m => send(m, p));
}

// UDP: {"event", "data"} datagrams; a login datagram tells which address a login name has.
const udp = dgram.createSocket('udp4');
udp.on('message', (bytes, peer) => {
  let datagram;
  try { datagram = JSON.parse(bytes.toString('utf8')); } catch (e) { return; }
  const data = datagram.data || {};
  log(`udp ${datagram.event}`, data);
  if (datagram.event === 'login') udpPeers.set(data.login_name, { address: peer.address, port: peer.port });
  const from = [...udpPeers].find(([, a]) => a.address === peer.address && a.port === peer.port);
  if (datagram.event === 'sendRoomMessage' && from) {
    relay(from[0], data, (to, msg) => {
      const target = udpPeers.get(to);
      if (target) udp.send(JSON.stringify({ event: 'message', data: msg }), target.port, target.address);
    });
  }
});

server.listen(PORT, () => log(`listening on port ${PORT} (HTTP, socket.io at /socket.io/), sheets from ${SHEETS_DIR}`));
udp.bind(PORT);
