/* Placeholder for jquery.dd.js: the My library template pages use no script. */
