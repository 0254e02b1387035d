// Stand-in for RGraph (the chart library ClaimsSummary's script draws with; a renderer not served here): RGraph.Bar and
// RGraph.Pie take { id, data, options } and draw()/wave() show the data and labels given on the canvas, one line each.
var RGraph = (function () {
    function draw() {
        var canvas = document.getElementById(this.id);
        if (!canvas) return this;
        var labels = this.options.labels || [], lines = [this.kind + ':'];
        for (var i = 0; i < this.data.length; i++)
            lines.push((labels[i] !== undefined ? labels[i] : '#' + (i + 1)) + ': ' + this.data[i]);
        canvas.setAttribute('data-chart', lines.join('; '));
        canvas.title = lines.join('\n');
        var ctx = canvas.getContext && canvas.getContext('2d');
        if (ctx) {
            ctx.clearRect(0, 0, canvas.width, canvas.height);
            ctx.font = '12px sans-serif';
            ctx.fillStyle = '#33f';
            for (var j = 0; j < lines.length; j++) ctx.fillText(lines[j], 10, 20 + 16 * j);
        }
        return this;
    }
    function chart(kind) {
        var C = function (conf) {
            this.kind = kind;
            this.id = conf.id;
            this.data = conf.data || [];
            this.options = conf.options || {};
        };
        C.prototype.draw = draw;
        C.prototype.wave = draw;
        return C;
    }
    return { Bar: chart('Bar'), Pie: chart('Pie') };
})();
