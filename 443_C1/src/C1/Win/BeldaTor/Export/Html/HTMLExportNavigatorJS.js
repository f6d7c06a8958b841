// shows or hides the side bar; the link shows the way it goes
function toggleNavigator(a) {
    var nav = document.getElementById('navigator');
    var collapsed = nav.className != 'collapsed';
    nav.className = collapsed ? 'collapsed' : '';
    a.innerHTML = collapsed ? '&gt;&gt;' : '&lt;&lt;';
}
