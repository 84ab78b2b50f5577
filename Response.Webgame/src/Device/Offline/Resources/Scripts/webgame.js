// Web client of the offline webgame server (RequestManager): joins the session, registers the pupil, waits in the
// lobby, shows each game page the server renders, sends the pupil's answers and shows the review.
(function () {
    'use strict';

    var state = {
        session: parseInt(localStorage.getItem('webgame.session') || '0', 10),
        accepted: parseInt(localStorage.getItem('webgame.accepted') || '-1', 10),
        machine: localStorage.getItem('webgame.machine'),
        player: 0,
        regversion: -1,
        timeout: 8000,
        game: null,      // the game response: guid, pages
        gameGuid: '',
        page: 0,         // page shown
        hostPage: 0,     // page the host is on (-1: self paced)
        locked: false,
        reviewData: null,
        loop: 0          // bumped on each (re)join so old polling loops stop
    };
    if (!state.machine) {
        state.machine = 'm' + Math.floor(Math.random() * 1e9).toString(36) + Date.now().toString(36);
        localStorage.setItem('webgame.machine', state.machine);
    }

    function $(selector, root) { return (root || document).querySelector(selector); }
    function $$(selector, root) { return Array.prototype.slice.call((root || document).querySelectorAll(selector)); }
    function main() { return $('#main'); }

    function query(values) {
        var parts = [];
        for (var key in values) {
            if (values.hasOwnProperty(key) && values[key] !== undefined && values[key] !== null) {
                parts.push(encodeURIComponent(key) + '=' + encodeURIComponent(values[key]));
            }
        }
        return parts.join('&');
    }

    // Sends a request and calls done(status, json or null). Data goes as a form body.
    function request(path, values, done) {
        var xhr = new XMLHttpRequest();
        xhr.open('POST', '/' + path, true);
        xhr.setRequestHeader('Content-Type', 'application/x-www-form-urlencoded');
        xhr.timeout = 20000;
        xhr.onreadystatechange = function () {
            if (xhr.readyState !== 4) { return; }
            var json = null;
            if (xhr.status === 200 && xhr.responseText) {
                try { json = JSON.parse(xhr.responseText); } catch (e) { json = null; }
            }
            done(xhr.status, json);
        };
        xhr.send(query(values));
    }

    function ids() { return { session: state.session, player: state.player }; }

    function showWait(text) {
        main().innerHTML = '<p class="wait"></p>';
        $('.wait').textContent = text;
    }

    function setMessage(text) { $('#message').textContent = text || ''; }

    function retry(fn) { setTimeout(fn, 2000); }

    // Joining and registration

    function join() {
        state.loop++;
        request('registration/join', { password: 'LOCAL', machine: state.machine, session: state.session, accepted: state.accepted }, function (status, data) {
            if (status !== 200 || !data) { showWait('Waiting for the teacher...'); retry(join); return; }
            if (data.session_id !== state.session) { state.accepted = -1; }
            state.session = data.session_id;
            state.player = data.session_player;
            state.regversion = data.session_regversion;
            state.timeout = data.session_timeout || 8000;
            localStorage.setItem('webgame.session', state.session);
            $('#title').textContent = '';
            if (data.session_accepted === -1) {
                showRegistration(data.session_registration, data.session_requested);
                pollRegistration(state.loop);
            } else {
                start();
            }
        });
    }

    function showRegistration(html, requested) {
        main().innerHTML = html || '';
        $$('.register', main()).forEach(function (button) {
            button.onclick = function () {
                var path, values = ids();
                var mode = $('.registration', main()).getAttribute('data-mode');
                if (mode === 'text') {
                    path = 'registration/text';
                    values.forename = $('input[name=forename]', main()).value;
                    values.surname = $('input[name=surname]', main()).value;
                    if (!values.forename && !values.surname) { return; }
                } else if (mode === 'pick') {
                    path = 'registration/pick';
                    values.pick = button.getAttribute('data-pick');
                } else {
                    path = 'registration/anon';
                }
                request(path, values, function (status) {
                    if (status === 200) {
                        state.accepted = requested;
                        localStorage.setItem('webgame.accepted', requested);
                        start();
                    } else if (status === 410) {
                        join();
                    } else {
                        setMessage('Not accepted, please try again');
                    }
                });
            };
        });
    }

    // While the pupil registers, a change of the name mode or teacher makes the client join again.
    function pollRegistration(loop) {
        request('registration/update', ids(), function (status, data) {
            if (loop !== state.loop || state.accepted !== -1) { return; }
            if (status === 410) { join(); return; }
            if (status === 200 && data && data.session_regversion !== state.regversion) { join(); return; }
            if (status === 200) { pollRegistration(loop); } else { retry(function () { pollRegistration(loop); }); }
        });
    }

    // Lobby and game

    function start() {
        state.loop++;
        var loop = state.loop;
        showWait('Waiting for the game to start...');
        request('request/start', ids(), function (status, data) {
            if (status === 410) { join(); return; }
            if (status !== 200 || !data) { retry(start); return; }
            if (data.action === 'review') {
                showReview(data.session_reviewdata);
            } else if (data.action === 'game') {
                applyUpdate(data);
            }
            pollUpdate(loop);
        });
    }

    function pollUpdate(loop) {
        request('request/update', ids(), function (status, data) {
            if (loop !== state.loop) { return; }
            if (status === 410) { join(); return; }
            if (status !== 200 || !data) { retry(function () { pollUpdate(loop); }); return; }
            if (data.session_regversion !== undefined && data.session_regversion !== state.regversion) {
                state.regversion = data.session_regversion;
                join();
                return;
            }
            applyUpdate(data);
            pollUpdate(loop);
        });
    }

    function applyUpdate(data) {
        var guid = data.game_guid ? String(data.game_guid) : '';
        if (!guid) {
            state.gameGuid = '';
            state.game = null;
            $('#title').textContent = '';
            setMessage('');
            if (data.session_reviewdata) { showReview(data.session_reviewdata); } else { showWait('Waiting for the game to start...'); }
            return;
        }
        if (guid !== state.gameGuid) {
            state.gameGuid = guid;
            state.game = null;
            fetchGame(guid, data);
            return;
        }
        if (!state.game) { return; }
        applyGameState(data);
    }

    function fetchGame(guid, update) {
        showWait('Loading...');
        request('request/game', { session: state.session, game: guid }, function (status, data) {
            if (status === 410) { join(); return; }
            if (status !== 200 || !data || guid !== state.gameGuid) { return; }
            state.game = data;
            state.reviewTemplate = data.session_reviewtemplate;
            state.pages = 0;
            while (data['game_page' + state.pages] !== undefined) { state.pages++; }
            $('#title').textContent = (data.game_title || '').split('|')[0];
            state.page = -1;
            applyGameState(update);
        });
    }

    function applyGameState(data) {
        if (data.game_page !== undefined) { state.hostPage = data.game_page; }
        var page = state.hostPage < 0 ? Math.max(state.page, 0) : state.hostPage;
        if (page !== state.page || !$('.game', main())) { showPage(page); }
        if (data.game_message !== undefined) { setMessage(data.game_message); }
        if (data.game_state === 'lock') { state.locked = true; }
        if (data.game_state === 'unlock') { state.locked = false; }
        if (data.game_state === 'restartall' || data.game_state === 'restartpage') { state.locked = false; showPage(state.page); }
        if (data.game_state === 'quit') { state.gameGuid = ''; state.game = null; showWait('The game has ended.'); return; }
        main().className = state.locked ? 'locked' : '';
        if (data.game_object) { applyObjects(data.game_object); }
        if (data.session_reviewdata) { state.reviewData = data.session_reviewdata; }
    }

    // Object statuses "index:status,...": 0 visible, 1 hidden, 2 flipped, 3 obscured; index -1 is every object.
    function applyObjects(text) {
        var names = ['', 'hidden', 'flipped', 'obscured'];
        text.split(',').forEach(function (pair) {
            var parts = pair.split(':');
            var index = parseInt(parts[0], 10), status = parseInt(parts[1], 10);
            $$('.tile', main()).forEach(function (tile) {
                if (index === -1 || parseInt(tile.getAttribute('data-index'), 10) === index) {
                    tile.classList.remove('hidden', 'flipped', 'obscured');
                    if (names[status]) { tile.classList.add(names[status]); }
                }
            });
        });
    }

    function showPage(page) {
        if (!state.game) { return; }
        if (page >= state.pages) { page = state.pages - 1; }
        if (page < 0) { page = 0; }
        state.page = page;
        main().innerHTML = state.game['game_page' + page] || '';
        var game = $('.game', main());
        if (!game) { return; }
        if (game.classList.contains('tap')) { setupTap(game); }
        if (game.classList.contains('sketch')) { setupSketch(game); }
        if (game.classList.contains('text')) { setupText(game); }
        var left = $('.toolbar .left', main()), right = $('.toolbar .right', main());
        if (left) { left.onclick = function () { showPage(state.page - 1); }; }
        if (right) { right.onclick = function () { showPage(state.page + 1); }; }
    }

    function submit(fields, page) {
        if (state.locked) { return; }
        var values = ids();
        values.game = state.gameGuid;
        values.page = page === undefined ? state.page : page;
        values.guid = Date.now().toString(36) + Math.floor(Math.random() * 1e6).toString(36);
        for (var i = 0; i < fields.length; i++) { values['field' + i] = fields[i]; }
        request('submit', values, function (status) {
            if (status === 410) { join(); return; }
            setMessage(status === 200 ? 'Sent' : 'Not sent, please try again');
        });
    }

    function onSubmit(handler) {
        var button = $('.toolbar .submit', main());
        if (button) { button.onclick = handler; }
        return !!button;
    }

    // Tap pages: a tap sends the choice; drag games send the place chosen for each tile; label games send
    // "selection, x, y, answer" for a tile pinned on the picture; typed answers send "index, text, correct".
    function setupTap(game) {
        var kind = game.getAttribute('data-kind');
        var autoSend = game.getAttribute('data-autosend') === '1';
        var allowChange = game.getAttribute('data-allowchange') === '1';
        var selected = null, sent = false;
        var answer = $('.answer', game);
        $$('.tile', game).forEach(function (tile) {
            tile.onclick = function () {
                if (state.locked || (sent && !allowChange)) { return; }
                $$('.tile', game).forEach(function (t) { t.classList.remove('selected'); });
                tile.classList.add('selected');
                selected = parseInt(tile.getAttribute('data-choice'), 10);
                if (kind === 'tap' && autoSend && !answer) { sent = true; submit([selected]); }
            };
        });
        if (kind === 'pin') {
            var picture = $('.pin-image', game);
            picture.onclick = function (e) {
                if (selected === null || state.locked) { return; }
                var box = picture.getBoundingClientRect();
                var x = (e.clientX - box.left) / box.width, y = (e.clientY - box.top) / box.height;
                var pin = document.createElement('span');
                pin.className = 'pin';
                pin.style.left = (x * 100) + '%';
                pin.style.top = (y * 100) + '%';
                picture.appendChild(pin);
                submit([selected, x.toFixed(4), y.toFixed(4), selected]);
            };
        }
        var send = function () {
            if (kind === 'drag') {
                submit($$('select.place', game).map(function (s) { return s.value; }));
            } else if (answer) {
                if (selected === null || !answer.value) { return; }
                submit([selected, answer.value, 1]);
            } else if (selected !== null) {
                submit([selected]);
            }
        };
        if (!onSubmit(send) && kind !== 'pin' && (kind === 'drag' || answer || !autoSend)) {
            var button = document.createElement('button');
            button.className = 'submit';
            button.textContent = 'Send';
            button.onclick = send;
            game.appendChild(button);
        }
    }

    // Sketch pages: strokes are sent as "A-" then per stroke width digit, colour digit and points, each
    // coordinate two base-32 digits on a 1024 x 768 grid; category games add the page as a second field.
    function setupSketch(game) {
        var canvas = $('canvas', game);
        var context = canvas.getContext('2d');
        var colors = game.getAttribute('data-colors').split('|');
        var widths = game.getAttribute('data-widths').split('|');
        var pen = { color: 0, width: 1, eraser: false };
        var strokes = [], stroke = null;
        context.lineCap = 'round';
        context.lineJoin = 'round';

        function point(e) {
            var box = canvas.getBoundingClientRect();
            var source = e.touches ? e.touches[0] : e;
            return { x: (source.clientX - box.left) / box.width, y: (source.clientY - box.top) / box.height };
        }
        function draw(s, from, to) {
            context.strokeStyle = s.eraser ? '#ffffff' : (colors[s.color] || '#000000');
            context.lineWidth = parseFloat(s.eraser ? widths[4] : widths[s.width]) || 2;
            context.beginPath();
            context.moveTo(from.x * canvas.width, from.y * canvas.height);
            context.lineTo(to.x * canvas.width, to.y * canvas.height);
            context.stroke();
        }
        function down(e) {
            if (state.locked) { return; }
            e.preventDefault();
            stroke = { color: pen.color, width: pen.width, eraser: pen.eraser, points: [point(e)] };
        }
        function move(e) {
            if (!stroke) { return; }
            e.preventDefault();
            var p = point(e);
            draw(stroke, stroke.points[stroke.points.length - 1], p);
            stroke.points.push(p);
        }
        function up() {
            if (!stroke) { return; }
            if (stroke.points.length === 1) { stroke.points.push(stroke.points[0]); draw(stroke, stroke.points[0], stroke.points[0]); }
            strokes.push(stroke);
            stroke = null;
            if (game.getAttribute('data-autosend') === '1') { send(); }
        }
        canvas.addEventListener('mousedown', down);
        canvas.addEventListener('mousemove', move);
        window.addEventListener('mouseup', up);
        canvas.addEventListener('touchstart', down);
        canvas.addEventListener('touchmove', move);
        canvas.addEventListener('touchend', up);

        function digits(value, scale) {
            var n = Math.max(0, Math.min(1023, Math.round(value * scale)));
            var chars = '0123456789ABCDEFGHIJKLMNOPQRSTUV';
            return chars.charAt(Math.floor(n / 32)) + chars.charAt(n % 32);
        }
        function encode() {
            var items = ['A'];
            strokes.forEach(function (s) {
                var text = String(s.eraser ? 4 : s.width) + String(s.eraser ? 9 : s.color);
                s.points.forEach(function (p) { text += digits(p.x, 1024) + digits(p.y, 768); });
                items.push(text);
            });
            return items.join('-');
        }
        function send() {
            if (!strokes.length) { return; }
            var multiPage = $('.toolbar .left', main()) !== null;
            submit(multiPage ? [encode(), state.page] : [encode()]);
            if (game.getAttribute('data-autosend') !== '1') { strokes = []; context.clearRect(0, 0, canvas.width, canvas.height); }
        }
        function mark(button) {
            $$('.toolbar .pen, .toolbar .color, .toolbar .width', main()).forEach(function (b) {
                if (b.classList.contains('width') === button.classList.contains('width')) { b.classList.remove('active'); }
            });
            button.classList.add('active');
        }
        $$('.toolbar .color', main()).forEach(function (button) {
            var index = parseInt(button.getAttribute('data-color'), 10);
            button.style.background = colors[index];
            button.onclick = function () { pen.color = index; pen.eraser = false; mark(button); };
        });
        $$('.toolbar .width', main()).forEach(function (button) {
            button.onclick = function () { pen.width = parseInt(button.getAttribute('data-width'), 10); mark(button); };
        });
        $$('.toolbar .pen', main()).forEach(function (button) {
            button.onclick = function () { pen.eraser = true; mark(button); };
        });
        var clear = $('.clear', game);
        if (clear) { clear.onclick = function () { strokes = []; context.clearRect(0, 0, canvas.width, canvas.height); }; }
        onSubmit(send);
    }

    // Text pages: the text is sent alone, or as "page, text" in category games.
    function setupText(game) {
        var answer = $('.answer', game);
        onSubmit(function () {
            if (!answer.value) { return; }
            var multiPage = $('.toolbar .left', main()) !== null;
            submit(multiPage ? [state.page, answer.value] : [answer.value]);
            answer.value = '';
        });
    }

    // Review: the game's review template, or a plain table, filled with the pupil's review data.
    function showReview(reviewData) {
        var data = reviewData;
        if (typeof data === 'string') {
            try { data = JSON.parse(data); } catch (e) { data = {}; }
        }
        var template = state.reviewTemplate;
        main().innerHTML = template || '<div class="review"><h2>Review</h2><table class="review"></table></div>';
        var table = $('table.review', main());
        for (var key in data) {
            if (!data.hasOwnProperty(key) || key === 'shared') { continue; }
            var row = table.insertRow(-1);
            row.insertCell(-1).textContent = key;
            row.insertCell(-1).textContent = data[key];
        }
        if (data && data.shared) {
            request('request/shared', { session: state.session, shared: data.shared }, function (status, shared) {
                if (status !== 200 || !shared) { return; }
                for (var key in shared) {
                    if (shared.hasOwnProperty(key) && key !== 'shared') {
                        var row = table.insertRow(-1);
                        row.insertCell(-1).textContent = key;
                        row.insertCell(-1).textContent = shared[key];
                    }
                }
            });
        }
    }

    join();
})();
