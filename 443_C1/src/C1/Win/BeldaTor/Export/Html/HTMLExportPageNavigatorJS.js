function navFirst() { showPage(1); }
function navPrev() { showPage(curPage - 1); }
function navNext() { showPage(curPage + 1); }
function navLast() { showPage(maxPage); }
// the page number typed in; a number out of range goes to the nearest page, text that is none keeps the page
function navMove(input) {
    var n = parseInt(input.value, 10);
    if (isNaN(n)) { input.value = curPage; return; }
    showPage(n);
}
