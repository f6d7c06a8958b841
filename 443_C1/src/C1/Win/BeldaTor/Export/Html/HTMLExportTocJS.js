// opens or closes the entry's children (the ul after its links); the toggle shows + closed, - open
function toggleTocChildren(a) {
    var li = a.parentNode;
    var ul = li.getElementsByTagName('ul')[0];
    if (!ul) return;
    var open = ul.style.display == 'none';
    ul.style.display = open ? '' : 'none';
    var t = li.getElementsByClassName('toggleTocChildren')[0];
    if (t) t.innerHTML = open ? '-' : '+';
}
