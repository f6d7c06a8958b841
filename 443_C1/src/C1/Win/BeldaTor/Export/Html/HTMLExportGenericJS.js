// the current page (1-based) and the page count are set by the export (curPage, maxPage)
function showPage(n) {
    n = Math.max(1, Math.min(maxPage, n));
    var sections = document.querySelectorAll('#content section');
    for (var i = 0; i < sections.length; i++)
        sections[i].className = sections[i].id == 'page' + n ? 'current' : '';
    curPage = n;
    var num = document.getElementById('navPageNum');
    if (num) num.value = n;
    var ids = ['navFirst', 'navPrev', 'navNext', 'navLast'];
    for (var j = 0; j < ids.length; j++) {
        var b = document.getElementById(ids[j]);
        if (b) b.disabled = j < 2 ? n <= 1 : n >= maxPage;
    }
}
// goes to a page ("page<n>") or to the element of that id, showing the page that holds it
function navigate(target) {
    var m = /^page(\d+)$/.exec(target);
    if (m) { showPage(parseInt(m[1], 10)); }
    var e = document.getElementById(target);
    if (!e) return;
    for (var s = e; s; s = s.parentNode)
        if (s.tagName && s.tagName.toLowerCase() == 'section') {
            var k = /^page(\d+)$/.exec(s.id);
            if (k) showPage(parseInt(k[1], 10));
            break;
        }
    e.scrollIntoView();
}
window.addEventListener('load', function () { showPage(curPage); });
