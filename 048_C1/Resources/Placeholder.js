// blank placeholder: no part holds the input editors' client scripts
