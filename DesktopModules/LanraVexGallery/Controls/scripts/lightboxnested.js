/* LanraVex Gallery client script: the lite lightbox ($.simpleLightboxNested), the social media box
   ($.socialMediaBox, started by SocialMediaBoxController) and the gallery layout ($.fn.nestedGallery). */
(function ($) {
    var cur, nets = {
        facebook: ['Facebook', 'https://www.facebook.com/sharer/sharer.php?u='],
        twitter: ['Twitter', 'https://twitter.com/intent/tweet?url='],
        googlePlus: ['Google+', 'https://plus.google.com/share?url='],
        linkedin: ['LinkedIn', 'https://www.linkedin.com/shareArticle?mini=true&url='],
        pinterest: ['Pinterest', 'https://pinterest.com/pin/create/button/?url=']
    };

    function esc(s) {
        return $('<div/>').text(s == null ? '' : String(s)).html().replace(/"/g, '&quot;');
    }

    function abs(u) {
        var a = document.createElement('a');
        a.href = u;
        return a.href;
    }

    // picture, audio, video file or embedded YouTube/Vimeo video
    function player(type, src, source, vid, w, h) {
        source = String(source || '');
        w = parseInt(w, 10);
        h = parseInt(h, 10);
        if (type == 'image') return '<img src="' + esc(src) + '" alt=""/>';
        if (type == 'audio') return '<audio src="' + esc(src) + '" controls autoplay></audio>';
        if (source.indexOf('youtube') > -1) src = 'https://www.youtube.com/embed/' + encodeURIComponent(vid) + '?autoplay=1';
        else if (source.indexOf('vimeo') > -1) src = 'https://player.vimeo.com/video/' + encodeURIComponent(vid) + '?autoplay=1';
        else return '<video src="' + esc(src) + '"' + (w && h ? ' width="' + w + '" height="' + h + '"' : '') + ' controls autoplay></video>';
        return '<iframe src="' + src + '" width="' + (w || 640) + '" height="' + (h || 360) + '" frameborder="0" allowfullscreen></iframe>';
    }

    function share(on, url) {
        var h = '', k;
        for (k in nets) {
            if (on[k] && url) h += '<a href="' + esc(nets[k][1] + encodeURIComponent(abs(url))) + '" target="_blank" rel="noopener">' + nets[k][0] + '</a>';
        }
        return h ? '<div class="lbn-share">' + h + '</div>' : h;
    }

    function frame(id) {
        var el = $('#' + id);
        if (!$('#lbn-css').length) {
            $('head').append('<style id="lbn-css">.lbn-ov{position:fixed;left:0;top:0;width:100%;height:100%;background:rgba(0,0,0,.85);z-index:10000;overflow:auto;text-align:center}' +
                '.lbn-box{position:relative;display:inline-block;margin:40px 10px;padding:10px;background:#fff;max-width:90%;text-align:left}' +
                '.lbn-body img,.lbn-body video,.lbn-body iframe{display:block;max-width:100%;max-height:80vh;margin:auto}' +
                '.lbn-prev,.lbn-next{position:absolute;top:40%;padding:0 10px;font-size:40px;color:#fff;background:rgba(0,0,0,.5);cursor:pointer;text-decoration:none}' +
                '.lbn-prev{left:0}.lbn-next{right:0}.lbn-close{position:absolute;right:0;top:-26px;color:#fff;cursor:pointer}' +
                '.lbn-share a,.lbn-down{margin-right:10px}.lbn-title{font-weight:bold;margin-top:6px}</style>');
        }
        if (!el.length) el = $('<div id="' + id + '"></div>').appendTo('body');
        if (!el.children('.lbn-box').length) {
            el.addClass('lbn-ov').hide().html('<div class="lbn-box"><div class="lbn-body"></div><a class="lbn-prev">&#8249;</a><a class="lbn-next">&#8250;</a><a class="lbn-close"></a></div>')
                .on('click', function (e) { if (e.target == this) close(); })
                .on('click', '.lbn-prev', function () { show(cur, cur.i - 1); })
                .on('click', '.lbn-next', function () { show(cur, cur.i + 1); })
                .on('click', '.lbn-close', close);
        }
        return el;
    }

    function show(st, i) {
        var n = st.items.length, ov = frame(st.box), body = ov.find('.lbn-body'), img;
        if (cur && cur.ov && cur.ov[0] != ov[0]) close();
        cur = st;
        st.ov = ov;
        st.i = i = (i + n) % n;
        ov.find('.lbn-close').text(st.close || '').toggle(!!st.close);
        ov.find('.lbn-prev,.lbn-next').toggle(n > 1);
        body.hide().html(st.render(st.items[i]));
        img = body.find('img');
        if (img.length && st.loading) {
            img.hide().before('<div class="lbn-msg">' + esc(st.loading) + '</div>').on('load', function () { body.find('.lbn-msg').remove(); img.show(); });
        }
        img.on('error', function () { img.hide(); body.find('.lbn-msg').remove(); img.before('<div class="lbn-msg">' + esc(st.na || '') + '</div>'); });
        ov.show();
        body.fadeIn(st.dur || 0);
        $(document).off('keydown.lbn').on('keydown.lbn', function (e) { if (e.keyCode == 27) close(); });
    }

    function close() {
        if (cur && cur.ov) cur.ov.hide().find('.lbn-body').empty();
        $(document).off('keydown.lbn');
    }

    // opens the item whose key matches the clicked thumbnail's data-mediaid
    function bind(sel, st, key, get) {
        $(sel).off('click.lbn').on('click.lbn', 'a.lbn-item', function (e) {
            var items = $.grep(get() || [], function (x) { return !!x; }), id = String($(this).data('mediaid')), i;
            for (i = 0; i < items.length; i++) {
                if (String(items[i][key]) == id) {
                    e.preventDefault();
                    st.items = items;
                    show(st, i);
                    return;
                }
            }
        });
    }

    $.simpleLightboxNested = function (o) {
        var st = {
            box: 'lbn-ov', close: o.showCloseButton ? o.labelClose || '\u00d7' : '', dur: o.resizeDuration,
            loading: o.labelLoading, na: o.labelItemNa,
            render: function (it) {
                return player(it.type, it.src, it.source, it.videoId, it.width, it.height) +
                    (it.title ? '<div class="lbn-title">' + esc(it.title) + '</div>' : '') + share(o.addPlugins || {}, it.socialUrl);
            }
        };
        // smbItemDefinition is assigned right after this call; keep this module's array once the script block has run
        if (window.Promise) Promise.resolve().then(function () { st.own = window.smbItemDefinition; });
        bind(o.wName, st, 'id', function () { return st.own || window.smbItemDefinition; });
        return st;
    };

    $.socialMediaBox = function (o, items) {
        var st = {
            box: 'smbData' + o.moduleID, close: '\u00d7',
            render: function (it) {
                var h = player(it.type, it.itemResource, it.videoType, it.itemResource, it.mWidth, it.mHeight), r;
                if (it.title) h += '<div class="lbn-title">' + esc(it.title) + '</div>';
                if (it.description) h += '<div class="lbn-desc">' + esc(it.description) + '</div>';
                if (it.DateUploaded) h += '<div class="lbn-info">' + esc(new Date(it.DateUploaded).toLocaleDateString()) + '</div>';
                if (o.showRating) {
                    r = Math.round(parseFloat(it.ratingValue) || 0);
                    h += '<div class="lbn-rating">' + '\u2605\u2605\u2605\u2605\u2605'.slice(0, r) + '\u2606\u2606\u2606\u2606\u2606'.slice(r) + ' ' + esc(it.ratingValue) + '</div>';
                }
                if (it.downloadUrl) h += '<a class="lbn-down" href="' + esc(it.downloadUrl) + '">Download</a>';
                if (!o.disableSharing) {
                    h += share({ twitter: o.showTwitter, googlePlus: o.showGooglePlus, linkedin: o.showLinkedin, pinterest: o.showPinterest }, it.mediaBackURL);
                }
                return h;
            }
        };
        bind('#' + o.containerID, st, 'mediaID', function () { return items; });
        return st;
    };

    function col(c) {
        c = String(c || '').replace(/[;{}<>"]/g, '');
        return /^([0-9a-f]{3}|[0-9a-f]{6})$/i.test(c) ? '#' + c : c;
    }

    // layout options only: column width, thumbnail size, colours and frame
    $.fn.nestedGallery = function (o) {
        return this.each(function () {
            var s = '#' + this.id, n = +o.thumbColumns, w = +o.thumbWidth, h = +o.thumbHeight, f = +o.frameWidth, c = '';
            $(this).find('a > img').closest('td').addClass('lbn-cell');
            c += s + ' .lbn-cell{' + (n > 0 ? 'width:' + (100 / n) + '%;' : '') + (col(o.backgroundThumbColor) ? 'background:' + col(o.backgroundThumbColor) : '') + '}';
            if (col(o.backgroundHoverColor)) c += s + ' .lbn-cell:hover{background:' + col(o.backgroundHoverColor) + '}';
            c += s + ' a > img{' + (w > 0 ? 'width:' + w + 'px;' : '') + (h > 0 ? 'height:' + h + 'px;' : '') + (f > 0 ? 'border:' + f + 'px solid ' + col(o.frameColor) : '') + '}';
            c += s + ' .lbn-mediatitle,' + s + ' .lbn-mediadescription,' + s + ' .lbn-ngtitle,' + s + ' .lbn-ngdescription{' +
                (col(o.captionColor) ? 'color:' + col(o.captionColor) + ';' : '') + (col(o.captionBackColor) ? 'background:' + col(o.captionBackColor) : '') + '}';
            $('#lbn-ng-' + this.id).remove();
            $('<style id="lbn-ng-' + this.id + '"></style>').text(c).appendTo('head');
        });
    };
})(jQuery);
